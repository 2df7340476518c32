// Stand-in for the player car's vehicle controller, the receiver of the messages the game sends to
// the Player: it only records them. Vehicle physics is not rebuilt.
using UnityEngine;

public class CarController : MonoBehaviour
{
	public bool controllerEnabled = true, accelerometer;

	public void DisableController() { controllerEnabled = false; }
	public void EnableAccelerometer() { accelerometer = true; }
	public void DisableAccelerometer() { accelerometer = false; }
}
