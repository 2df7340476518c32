/*
 * Swaps between the options panel and the main menu by toggling each in the opposite direction,
 * and opens two external web pages.
 */
using UnityEngine;

public class option : MonoBehaviour {

	public GameObject optionp;
	public GameObject menu;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void optionbutton(){
		optionp.SetActive (true);
		menu.SetActive (false);
	}

	public void back(){
		optionp.SetActive (false);
		menu.SetActive (true);

	}

	public void moregames(){
		Application.OpenURL ("https://play.google.com/store/search?q=examplestudio&hl=en");
	}

	public void rateus(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.racerapp");

	}
}
