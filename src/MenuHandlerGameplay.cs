/*
 * Drives the in-game HUD and pause menu. Start applies the saved sound setting and runs the game
 * at 1.2x time scale. OptionsMenu toggles a pause that freezes time and disables every AudioSource
 * that has no Soundtracks component. EnableSound flips the mute state stored in PlayerPrefs under
 * PlayerVolume. The remaining methods move the Player-tagged object back to the scene's
 * SceneVehicleSpawner, or call AdsManager and then leave the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHandlerGameplay : MonoBehaviour {

	private static MenuHandlerGameplay _Instance;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached; stays null if no instance
	/// exists in the scene.
	/// </summary>
	public static MenuHandlerGameplay Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = GameObject.FindObjectOfType<MenuHandlerGameplay> ();
			}
			
			return _Instance;
		}
	}

	public Slider totalEnergyBar;
	public Text totalPointsLabel;
	public Animator overSpeedBar;
	
	public GameObject gameplayCanvas,
					  gameoverCanvas;

	public AudioClip batterySFX,
					 coinsSFX,
					 lowBatterySFX;

	public GameObject optionsMenu;
	
	void Start () 
	{
		AdsManager.Instance.ShowSmartBannerAtBottom ();
        // Gameplay runs 20% faster than real time; OptionsMenu restores this same value when
        // unpausing.
        Time.timeScale = 1.2f;

        // With no saved key, the listener volume and sprite are left as they are.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            soundsOn = true;
        }
        else if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
	}

    public bool optionsMenuOn;

    public bool soundsOn;
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

	public void EnableMenu(GameObject activeMenu)
	{
        if (activeMenu == null)
        {
            optionsMenu.SetActive(false);
        }
        else
        {
            optionsMenu.SetActive(false);
            activeMenu.SetActive(true);
        }
	}
	
    public void OptionsMenu()
    {
		// Collected once before the branch so that pausing and resuming act on the same set of
		// sources.
		AudioSource [] allAudioSources = FindObjectsOfType<AudioSource>();

        if (!optionsMenuOn)
        {
            EnableMenu(optionsMenu);
            // A time scale of 0 halts physics and scaled time while the menu is shown.
            Time.timeScale = 0f;
            optionsMenuOn = true;
			foreach(AudioSource source in allAudioSources){
				if(source.GetComponent<Soundtracks>()==null){
					source.enabled = false;
				}
				
			}

        }
        else
        {
            EnableMenu(null);
            Time.timeScale = 1.2f;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;

			foreach(AudioSource source in allAudioSources){
				if(source.GetComponent<Soundtracks>()==null){
					source.enabled = true;
				}
				
			}
        }
        
    }

    public void EnableSound()
    {
        // GetInt returns 0 for a missing key, so an unsaved setting counts as muted and the first
        // call turns sound on.
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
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

    public void ResetCar()
    {
        // Places the Player-tagged object at the spawner's position and rotation; both objects
        // must exist in the scene.
        SceneVehicleSpawner _SceneVehicleSpawner = (SceneVehicleSpawner)FindObjectOfType(typeof(SceneVehicleSpawner));
        GameObject.FindGameObjectWithTag("Player").transform.position = _SceneVehicleSpawner.transform.position;
        GameObject.FindGameObjectWithTag("Player").transform.rotation = _SceneVehicleSpawner.transform.rotation;

    }

	public void RestartScene () {
        AdsManager.Instance.ShowUnityHeyzappApplovin ();
		// Reloads the scene that is currently loaded.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void MainMenu () {
		AdsManager.Instance.ShowUnityHeyzappApplovin ();

		// Build index 0 is the first scene in the build list.
		Application.LoadLevel(0);
	}

}
