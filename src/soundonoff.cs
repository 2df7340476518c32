/*
 * Each call toggles sound: a stored PlayerVolume of 0, or a missing key, turns audio on, and any
 * other value turns it off. The preference, listener volume, icon and soundsOn are updated
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

public class soundonoff : MonoBehaviour {

	public bool soundsOn;
	public Image soundSprite;
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void EnableSound()
	{
		if(PlayerPrefs.GetInt("PlayerVolume") == 0)
		{
			PlayerPrefs.SetInt("PlayerVolume", 1);
			AudioListener.volume = 1;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}
		else
		{
			PlayerPrefs.SetInt("PlayerVolume", 0);
			AudioListener.volume = 0;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
		}
	}
}
