using UnityEngine;

/// <summary>
/// A stage's spawn point: puts the car chosen in the main menu (CarIndex) here as the Player.
/// MenuHandlerGameplay.ResetCar moves the car back to this position and rotation.
/// </summary>
public class SceneVehicleSpawner : MonoBehaviour
{
	void Start()
	{
		Instantiate(VehicleList.Instance.playerCars[PlayerPrefs.GetInt("CarIndex")], transform.position, transform.rotation);
	}
}
