using UnityEngine;

public class horn : MonoBehaviour {

	public GameObject carhorn;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Only switches carhorn's active state on or off.
	/// </summary>
	public void activate() {
		carhorn.SetActive (true);
	}
	public void deactivate(){
		carhorn.SetActive (false);
	}
}
