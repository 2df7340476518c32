using UnityEngine;

/// <summary>
/// The player's car prefabs. Showroom steps through them and SceneVehicleSpawner drives the one
/// stored as CarIndex.
/// </summary>
public class VehicleList : MonoBehaviour
{
	private static VehicleList _Instance;

	public static VehicleList Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<VehicleList>();
			}

			return _Instance;
		}
	}

	public GameObject[] playerCars;
}
