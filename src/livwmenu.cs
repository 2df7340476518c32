using UnityEngine;

public class livwmenu : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void next() {
		// Loads the next scene in build order, so a scene must exist after this one.
		Application.LoadLevel (Application.loadedLevel + 1);
	}
}
