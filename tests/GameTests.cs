/*
 * Drives the example host's scenes with the same text lines the console program reads, through
 * Host.Press, and checks the prefs, engine statics, ads log and scene objects that result. The
 * constructor calls Host.Start before each test, so every test begins in livemenu with empty prefs
 * and a fresh ads log. Because Host and Engine keep static state, the assembly attribute runs
 * tests one at a time. The helpers read the screen through GameObject.Find and
 * FindGameObjectWithTag, which see only active objects, so a hidden panel reads as null and as
 * false.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's buttons, pressed as a player would in the example's scenes: each test starts from
/// empty prefs in scene 0.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every one.
	/// </summary>
	public GameTests() => Host.Start();

	/// <summary>
	/// The screen or error text that Host.Press returns is dropped, so a mistyped object or method
	/// shows up only through the asserts that follow.
	/// </summary>
	static void Press(params string[] lines)
	{
		foreach (var line in lines)
			Host.Press(line);
	}

	/// <summary>
	/// Null for a hidden object; the Object conversion to bool lets the result sit directly in
	/// asserts.
	/// </summary>
	static GameObject Shown(string name) => GameObject.Find(name);
	/// <summary>
	/// Clones copy the prefab's Player tag, while the prefabs themselves are outside Engine.objects
	/// and never match.
	/// </summary>
	static GameObject Player => GameObject.FindGameObjectWithTag("Player");
	static string Sprite(string name) => Shown(name).GetComponent<Image>().sprite.name;
	/// <summary>
	/// Compared as (pref, listener volume, sprite name), e.g. (1, 1f, "soundsON") with sound on.
	/// </summary>
	static (int, float, string) Sound() => (PlayerPrefs.GetInt("PlayerVolume"), AudioListener.volume, Sprite("soundSprite"));
	static bool Selectable() => Shown("selectButton") && !Shown("cantSelectThisVehicle");
	/// <summary>
	/// With the default empty scene the line splits into two words, so SelectScene is sent with a
	/// null argument; the 0.6-second wait runs frames at Engine.step 0.02 before the showroom
	/// opens.
	/// </summary>
	static void OpenShowroom(string scene = "") => Press("livwmenu next", "MenuHandlerMainMenu SelectScene " + scene, "wait 0.6", "MenuHandlerMainMenu ShowroomMenu");
	/// <summary>
	/// Arena is index 2 in Host.Start's scene list.
	/// </summary>
	static void Stage() => Press("livwmenu next", "MenuHandlerMainMenu SelectScene Arena", "MenuHandlerMainMenu StartScene");

	[Fact]
	public void OptionsPanelSwapsWithTheMenu()
	{
		Press("option optionbutton");
		Assert.True(Shown("optionp") && !Shown("menu"));
		Press("option back");
		Assert.True(Shown("menu") && !Shown("optionp"));
	}

	[Fact]
	public void MoreGamesAndRateUsOpenTheirStorePages()
	{
		Press("option moregames");
		Assert.EndsWith("search?q=examplestudio&hl=en", Engine.openedURL);
		Press("option rateus");
		Assert.EndsWith("details?id=com.example.racerapp", Engine.openedURL);
	}

	[Fact]
	public void SoundButtonTogglesPrefVolumeAndSprite()
	{
		// From empty prefs the first press is expected to give PlayerVolume 1 and the second 0.
		Press("soundonoff EnableSound");
		Assert.Equal((1, 1f, "soundsON"), Sound());
		Press("soundonoff EnableSound");
		Assert.Equal((0, 0f, "soundsOFF"), Sound());
	}

	[Fact]
	public void MenusApplyTheSavedSoundStateAndToggleIt()
	{
		Press("livwmenu next");
		Assert.Equal((1, 1f, "soundsON"), Sound());
		Press("MenuHandlerMainMenu EnableSound");
		Assert.Equal((0, 0f, "soundsOFF"), Sound());
		// Prefs survive scene loads because Engine.Load clears objects, not Engine.prefs, so the
		// off state holds in livemenu and in the stage.
		Press("MenuHandlerMainMenu BACK", "livwmenu next");
		Assert.Equal((0, 0f, "soundsOFF"), Sound());
		Press("MenuHandlerMainMenu SelectScene Arena", "MenuHandlerMainMenu StartScene");
		Assert.Equal((0, 0f, "soundsOFF"), Sound());
		Press("MenuHandlerGameplay EnableSound");
		Assert.Equal((1, 1f, "soundsON"), Sound());
	}

	[Fact]
	public void ScenesLoadInBuildOrderAndMenusLeadBack()
	{
		// Indexes follow Host.Start's order: 0 livemenu, 1 MainMenu, 2 Arena, 3 Town_Highway, 4
		// Town_Highway_Night.
		Press("livwmenu next");
		Assert.Equal(1, Application.loadedLevel);
		Press("MenuHandlerMainMenu BACK");
		Assert.Equal(0, Application.loadedLevel);
		Press("livwmenu next", "MenuHandlerMainMenu SelectScene Town_Highway", "MenuHandlerMainMenu StartScene");
		var menu = Shown("MenuHandlerGameplay");
		Press("MenuHandlerGameplay RestartScene");
		// The old menu equals null because Engine.Load marked every earlier object destroyed; a
		// new MenuHandlerGameplay is found in its place.
		Assert.True(Application.loadedLevel == 3 && menu == null && Shown("MenuHandlerGameplay"));
		Press("MenuHandlerGameplay MainMenu");
		Assert.Equal(0, Application.loadedLevel);
		// Only the last three entries are compared, so ads asked for earlier in the run do not
		// matter.
		Assert.Equal(new[] { "video", "smart banner", "video" }, AdsManager.Instance.asked.TakeLast(3));
	}

	[Fact]
	public void MainMenuStartResetsTimeAndCreatesCoins()
	{
		// Set after Host.Start, so the 1 and 50 read later come from loading the main menu.
		Time.timeScale = 0;
		Application.targetFrameRate = 0;
		Press("livwmenu next");
		Assert.Equal((1f, 50, "banner"), (Time.timeScale, Application.targetFrameRate, AdsManager.Instance.asked.Last()));
		Assert.True(PlayerPrefs.HasKey("PlayerCoins") && PlayerPrefs.GetInt("PlayerCoins") == 0);
	}

	[Fact]
	public void EnableMenuShowsOnePanelBesideBackgroundAndShowroom()
	{
		OpenShowroom();
		// getCoinsMenu is neither an int nor a bool but a name in Host's table, so EnableMenu
		// receives that GameObject.
		Press("MenuHandlerMainMenu EnableMenu getCoinsMenu");
		Assert.True(Shown("getCoinsMenu") && Shown("backgroundMenu") && Shown("showroom") && !Shown("entranceMenu"));
		Press("MenuHandlerMainMenu DisableBackground");
		Assert.False(Shown("backgroundMenu"));
		Press("MenuHandlerMainMenu EnableBackground");
		Assert.True(Shown("backgroundMenu"));
	}

	[Fact]
	public void OptionsAndGraphicsPanelsExcludeEachOther()
	{
		Press("livwmenu next", "MenuHandlerMainMenu OptionsMenu");
		Assert.True(Shown("optionsMenu") && !Shown("graphicsMenu"));
		Press("MenuHandlerMainMenu GraphicsMenu");
		Assert.True(Shown("graphicsMenu") && !Shown("optionsMenu"));
		Press("MenuHandlerMainMenu OptionsMenu");
		Assert.True(Shown("optionsMenu") && !Shown("graphicsMenu"));
		// A second OptionsMenu press with the panel open is expected to close it.
		Press("MenuHandlerMainMenu OptionsMenu");
		Assert.False(Shown("optionsMenu"));
	}

	[Fact]
	public void GraphicsButtonsSetQualityLevels()
	{
		Press("livwmenu next", "MenuHandlerMainMenu HighGraphics");
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Press("MenuHandlerMainMenu MedGraphics");
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Press("MenuHandlerMainMenu LowGraphics");
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void RewardAddsCoinsAndTheLabelShowsThem()
	{
		Press("livwmenu next");
		// Set after the menu loaded; the label's 1700 means the two rewards, parsed as bools true
		// and false, add 1500 between them.
		PlayerPrefs.SetInt("PlayerCoins", 200);
		Press("MenuHandlerMainMenu EarnVirtualItem true", "MenuHandlerMainMenu EarnVirtualItem false");
		Assert.Equal("1700", Shown("coinsLabel").GetComponent<Text>().text);
	}

	[Fact]
	public void StartSceneDrivesTheChosenCarInTheChosenStage()
	{
		// Car 4 and stage index 4 coincide here; GameObject.Clone names the spawned car
		// car4(Clone).
		Press("livwmenu next", "MenuHandlerMainMenu SelectCar 4", "MenuHandlerMainMenu SelectScene Town_Highway_Night", "MenuHandlerMainMenu StartScene");
		Assert.Equal((4, "car4(Clone)"), (Application.loadedLevel, Player.name));
		Assert.Equal(Shown("SceneVehicleSpawner").transform.position, Player.transform.position);
		Assert.Contains("interstitial", AdsManager.Instance.asked);
	}

	[Fact]
	public void StartSceneWithANameNotInTheBuildLoadsNothing()
	{
		Press("livwmenu next");
		var menu = Shown("MenuHandlerMainMenu");
		// Desert is not among Engine.scenes, so the level stays 1 and the menu object is not
		// destroyed.
		Press("MenuHandlerMainMenu SelectScene Desert", "MenuHandlerMainMenu StartScene");
		Assert.True(Application.loadedLevel == 1 && menu);
	}

	[Fact]
	public void ExitQuits()
	{
		Press("livwmenu next", "MenuHandlerMainMenu Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OpeningTheShowroomReplacesThePlayerWithTheCurrentCar()
	{
		OpenShowroom();
		var first = Player;
		// The showroom's car is car0 at spawnTransform's (0, 0, 3), with its controller turned
		// off.
		Assert.Equal(("car0(Clone)", new Vector3(0, 0, 3), false), (first.name, first.transform.position, first.GetComponent<CarController>().controllerEnabled));
		// Shown by hand so the reopening can be seen to hide it again.
		ShowroomHandler.Instance.notEnoughCoins.SetActive(true);
		Press("MenuHandlerMainMenu ShowroomMenu", "wait 0.6", "MenuHandlerMainMenu ShowroomMenu");
		// first == null relies on the destroyed-equals-null operator: the earlier clone was
		// removed at the end of a frame.
		Assert.True(first == null && Player && Shown("showroom") && !Shown("notEnoughCoins"));
	}

	[Fact]
	public void BrowsingSpawnsTheNextCarAndMovesTheStatBars()
	{
		OpenShowroom();
		Press("wait 0.6", "Showroom positiveCarIndex");
		Assert.Equal("car1(Clone)", Player.name);
		// The targets are the spawned car's stats.
		Assert.Equal((0.4f, 0.3f, 0.5f), (Showroom.Instance.acc, Showroom.Instance.handle, Showroom.Instance.break1));
		var bar = Shown("accleration").GetComponent<Image>();
		// Right after the press frame the bar is at 0.1, and 0.1 seconds of frames later it
		// reaches the 0.4 target.
		Assert.Equal(0.1, bar.fillAmount, 3);
		Press("wait 0.1");
		Assert.Equal(0.4, bar.fillAmount, 3);
	}

	[Fact]
	public void ShowroomWrapsBothWaysAndWaitsOutItsCoolDown()
	{
		// Without OpenShowroom's wait, opening the panel spawns no car, so Player is null.
		Press("livwmenu next", "MenuHandlerMainMenu ShowroomMenu");
		Assert.Null(Player);
		// Stepping back from car0 wraps to car9, and stepping forward from car9 later wraps to
		// car0.
		Press("wait 0.6", "Showroom negativeCarIndex");
		Assert.Equal(("car9(Clone)", 0.6f, 0.8f, 0.8f), (Player.name, Showroom.Instance.acc, Showroom.Instance.handle, Showroom.Instance.break1));
		Press("Showroom positiveCarIndex");
		// Inside the cool-down nothing changes.
		Assert.Equal(("car9(Clone)", 0.6f), (Player.name, Showroom.Instance.acc));
		Press("wait 0.6", "Showroom positiveCarIndex");
		Assert.Equal("car0(Clone)", Player.name);
	}

	[Fact]
	public void ACarForbiddenInTheChosenModeCannotBeSelected()
	{
		// Marks car 1 as owned, so the select panels decide the outcome; car 1 is in
		// arenaForbiddenCarIDs {1, 4}.
		PlayerPrefs.SetInt("OwnedCarIndex1", 1);
		OpenShowroom("Arena");
		Press("wait 0.6", "Showroom positiveCarIndex");
		Assert.True(Showroom.Instance.arenaMode && !Showroom.Instance.highwayMode);
		Assert.True(Shown("cantSelectThisVehicle") && !Shown("selectButton"));
	}

	[Fact]
	public void ForbiddenCarsDependOnTheMode()
	{
		// Car 9 is owned and in highwayForbiddenCarIDs {6, 9}, but not in the Arena list.
		PlayerPrefs.SetInt("OwnedCarIndex9", 1);
		OpenShowroom("Town_Highway");
		Assert.True(Showroom.Instance.highwayMode && Selectable());
		Press("wait 0.6", "Showroom negativeCarIndex");
		Assert.False(Selectable());
		// The handler may update before Showroom re-reads the mode: one more frame.
		Press("MenuHandlerMainMenu SelectScene Arena", "wait 0.02");
		Assert.True(Selectable());
		Press("wait 0.6", "Showroom positiveCarIndex");
		Assert.True(Showroom.Instance.arenaMode && Selectable());
	}

	[Fact]
	public void BuyingSpendsCoinsOrShowsNotEnoughCoins()
	{
		OpenShowroom();
		Assert.True(Shown("selectButton") && !Shown("buyThisVehicle"));
		// The target is the showroom panel, which carries ShowroomHandler; car1 costs 1 * 1000 and
		// coins start at 0.
		Press("wait 0.6", "Showroom positiveCarIndex", "showroom BuyVehicle");
		Assert.Equal("1000", Shown("priceLabel").GetComponent<Text>().text);
		Assert.True(Shown("notEnoughCoins"));
		// The true reward adds 1500, so 0 + 1500 - 1000 leaves the 500 asserted below.
		Press("MenuHandlerMainMenu EarnVirtualItem true", "showroom BuyVehicle", "MenuHandlerMainMenu lanbenex");
		Assert.Equal((500, 1, 1), (PlayerPrefs.GetInt("PlayerCoins"), PlayerPrefs.GetInt("OwnedCarIndex1"), PlayerPrefs.GetInt("CarIndex")));
		Assert.True(Shown("selectButton") && !Shown("buyThisVehicle") && !Shown("notEnoughCoins"));
	}

	[Fact]
	public void ShowroomCameraFlaresFollowThePref()
	{
		OpenShowroom();
		var flares = Shown("showroomCamera").GetComponent<FlareLayer>();
		// Off while LensFlares is unset and reads 0; after setting it, two presses close and
		// reopen the showroom and turn the flares on.
		Assert.False(flares.enabled);
		PlayerPrefs.SetInt("LensFlares", 1);
		Press("MenuHandlerMainMenu ShowroomMenu", "MenuHandlerMainMenu ShowroomMenu");
		Assert.True(flares.enabled);
	}

	[Fact]
	public void GameplayStartsAtPlaySpeedAndWritesNoSoundState()
	{
		// Loads the Arena stage directly, without the main menu, and one frame runs its Start
		// calls.
		Engine.Load(2);
		Engine.Frame();
		Assert.Equal((1.2f, "smart banner"), (Time.timeScale, AdsManager.Instance.asked.Last()));
		// The stage reads the sound state but is expected not to write PlayerVolume.
		Assert.False(PlayerPrefs.HasKey("PlayerVolume"));
	}

	[Fact]
	public void PauseStopsTimeAndMutesAllButTheMusic()
	{
		Stage();
		// Opening options in a stage stops time at 0 and disables engineSound, while the source
		// marked by Soundtracks stays enabled; closing restores 1.2.
		var sources = new[] { "music", "engineSound" }.Select(name => Shown(name).GetComponent<AudioSource>()).ToArray();
		Press("MenuHandlerGameplay OptionsMenu");
		Assert.Equal((true, 0f, true, false), (Shown("optionsMenu") == true, Time.timeScale, sources[0].enabled, sources[1].enabled));
		Press("MenuHandlerGameplay OptionsMenu");
		Assert.Equal((false, 1.2f, true, true), (Shown("optionsMenu") == true, Time.timeScale, sources[0].enabled, sources[1].enabled));
	}

	[Fact]
	public void ControllerButtonsStoreTheChoiceAndTellThePlayer()
	{
		Stage();
		Press("MenuHandlerGameplay OptionsMenu");
		var car = Player.GetComponent<CarController>();
		// From empty prefs the stage is expected to store ControllerType 1 and turn the car's tilt
		// on.
		Assert.Equal((1, true), (PlayerPrefs.GetInt("ControllerType"), car.accelerometer));
		Press("keypad Check");
		Assert.Equal((0, false, "keypadOn", "accelerometerOff"), (PlayerPrefs.GetInt("ControllerType"), car.accelerometer, Sprite("keypad"), Sprite("accelerometer")));
		Press("accelerometer Check");
		Assert.Equal((1, true, "keypadOff", "accelerometerOn"), (PlayerPrefs.GetInt("ControllerType"), car.accelerometer, Sprite("keypad"), Sprite("accelerometer")));
	}

	[Fact]
	public void ResetCarPutsThePlayerAtTheSpawnPoint()
	{
		Stage();
		// Moved and reset to the identity rotation by hand; ResetCar must restore the spawner's
		// (10, 0, 5) and its quarter turn about y.
		Player.transform.position = new Vector3(50, 1, -7);
		Player.transform.rotation = Quaternion.identity;
		Press("MenuHandlerGameplay ResetCar");
		var spawner = Shown("SceneVehicleSpawner").transform;
		Assert.Equal((spawner.position, spawner.rotation), (Player.transform.position, Player.transform.rotation));
	}

	[Fact]
	public void HornSwitchesTheCarHorn()
	{
		Stage();
		Press("horn activate");
		// carhorn is one of the hidden objects Panels made for the horn's GameObject fields.
		Assert.True(Shown("carhorn"));
		Press("horn deactivate");
		Assert.False(Shown("carhorn"));
	}
}
