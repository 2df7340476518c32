/*
 * Runs the main menu. Start seeds the PlayerCoins and PlayerVolume keys in PlayerPrefs and applies
 * the sound setting, and each frame the coin label is refreshed from PlayerPrefs. Button handlers
 * switch panels and toggle the options, graphics and showroom views. They store the chosen car
 * under CarIndex and the chosen scene name under SceneIndex, which StartScene reads back to load
 * the level. Coins are read straight from PlayerPrefs, so a write by EarnVirtualItem shows on the
 * label at the next Update.
 */
using UnityEngine;

using UnityEngine.UI;

public class MenuHandlerMainMenu : MonoBehaviour {

	private static MenuHandlerMainMenu _Instance;
	public Text coinsLabel;

	public GameObject backgroundMenu,
					  entranceMenu,
					  optionsMenu,
					  graphicsMenu,
					  gameTypeMenu,
					  selectVehicleMenu,
					  showroom,
					  freeRideStagesMenu,
					  parkingStagesMenu,
					  getCoinsMenu,
					  loadingMenu;

    /// <summary>
    /// Found lazily with FindObjectOfType on first access and cached; stays null if no instance
    /// exists in the scene.
    /// </summary>
    public static MenuHandlerMainMenu Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = GameObject.FindObjectOfType<MenuHandlerMainMenu>();
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Read from PlayerPrefs on every access rather than cached; Start creates the key with 0 if it
    /// is absent.
    /// </summary>
    public int playerCoins
    {
        get { return PlayerPrefs.GetInt("PlayerCoins"); }
    }

	void Start () 
	{
		AdsManager.Instance.ShowBannerAtBottom ();

		// Time scale carries over between scenes, and gameplay leaves it at 1.2, or at 0 while
		// paused, so it is reset here.
		Time.timeScale = 1;

		Application.targetFrameRate = 50;
        if (!PlayerPrefs.HasKey("PlayerCoins"))
        {
            PlayerPrefs.SetInt("PlayerCoins", 0);
        }
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            // Writing 1 on first run means EnableSound later reads sound as on, and the first
            // toggle mutes it.
            PlayerPrefs.SetInt("PlayerVolume", 1);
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

    void Update()
    {
        DisplayingGUI();
    }

	/// <summary>
	/// Hides every listed panel except the background and showroom, then shows activeMenu, so only
	/// that one of them stays visible. activeMenu must not be null. The on/off flags below are not
	/// updated here.
	/// </summary>
	public void EnableMenu(GameObject activeMenu)
	{
		entranceMenu.SetActive (false);
		optionsMenu.SetActive (false);
		graphicsMenu.SetActive (false);
		gameTypeMenu.SetActive (false);
		selectVehicleMenu.SetActive (false);
		freeRideStagesMenu.SetActive (false);
		parkingStagesMenu.SetActive (false);
		getCoinsMenu.SetActive (false);
        loadingMenu.SetActive(false);

		activeMenu.SetActive (true);

	}

	public bool optionsMenuOn, 
				graphicsMenuOn, 
				showroomMenuOn,
				soundsOn;
	public Image soundSprite;
	public Sprite soundsONSprite,
				  soundsOFFSprite;
	public AudioSource musicSource;

	public void OptionsMenu()
	{
		// Options and graphics panels are exclusive: opening one closes the other and clears its
		// flag, while closing affects only itself.
		if (!optionsMenuOn)
		{
			optionsMenu.SetActive (true);
			optionsMenuOn = true;
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
		}
		else
		{
			optionsMenu.SetActive (false);
			optionsMenuOn = false;
		}
	}

	public void GraphicsMenu()
	{
		if (!graphicsMenuOn)
		{
			graphicsMenu.SetActive (true);
			graphicsMenuOn = true;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
		}
		else
		{
			graphicsMenu.SetActive (false);
			graphicsMenuOn = false;
		}
	}



    public void EnableSound()
    {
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

	public void EnableBackground()
	{
		
		backgroundMenu.SetActive (true);
	}
	public void DisableBackground()
	{
		
		backgroundMenu.SetActive (false);
	}

    


    public void ShowroomMenu()
    {
        // SpawnCar is called every time the showroom is opened, not only the first time.
        if (!showroomMenuOn)
        {
            showroom.SetActive(true);
            showroomMenuOn = true;
            Showroom.Instance.SpawnCar();
        }
        else
        {
            showroom.SetActive(false);
            showroomMenuOn = false;
            
        }
    }

	public void SelectCar(int carIndex)
	{

        PlayerPrefs.SetInt("CarIndex", carIndex);
	}

    public void lanbenex()
    {
        // Stores whichever car the showroom currently holds, whereas SelectCar takes the index
        // from the caller.
        PlayerPrefs.SetInt("CarIndex", Showroom.Instance.carIndex);
    }
	public void SelectScene(string selectedLevelIndex)
	{
        PlayerPrefs.SetString("SceneIndex", selectedLevelIndex);
	}

	public void StartScene()
	{
        // LoadLevel with a string loads by scene name, so SelectScene must have stored a scene
        // name.
        string selectedLevelIndex = PlayerPrefs.GetString("SceneIndex");

		AdsManager.Instance.ShowInterstitial ();

        Application.LoadLevel(selectedLevelIndex);

	}


    
    public void DisplayingGUI()
    {
        // Assigns only when the text differs, so the label is not rebuilt every frame.
        if (coinsLabel.text != playerCoins.ToString())
        {
            coinsLabel.text = playerCoins.ToString();
        }
    }

	public void LowGraphics()
	{
		// Indices refer to the project's quality levels list; 0, 3 and 5 are used as low, medium
		// and high.
		QualitySettings.SetQualityLevel (0);
	}
	public void MedGraphics()
	{
		QualitySettings.SetQualityLevel (3);
	}
	public void HighGraphics()
	{
		QualitySettings.SetQualityLevel (5);
	}

	public void BACK()
	{

        // Loads the scene named livemenu by name.
        Application.LoadLevel("livemenu");

	}
    public void EarnVirtualItem(bool successful)
    {
    if(successful)
    {
        // Adds 1500 coins on success; a failed attempt changes nothing.
        PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
    }
    else 
    {
        
    }
    }
	public void Exit () {
		// Has no effect when running inside the editor.
		Application.Quit();
	}

  }
