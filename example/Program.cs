// The engine's host part, done as Unity would: builds the build's scenes in code, as their scene
// files would, reads one button press a line from stdin, runs a frame and prints the screen.
// Frames, loading and all other engine behaviour are the stand-in's (stubs/UnityEngine).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Host.Start();
System.Console.WriteLine(Host.Screen());
for (string line; !Engine.quit && (line = System.Console.ReadLine()) != null;)
	System.Console.WriteLine(Host.Press(line));

public static class Host
{
	static readonly Dictionary<string, GameObject> named = new();

	/// <summary>Empty prefs, the build's scenes, scene 0 loaded and its first frame run.</summary>
	public static void Start()
	{
		Engine.Reset();
		AdsManager.Instance.asked.Clear();
		Engine.scenes.Clear();
		Engine.scenes.Add(("livemenu", LiveMenu));
		Engine.scenes.Add(("MainMenu", MainMenu));
		foreach (var stage in new[] { "Arena", "Town_Highway", "Town_Highway_Night" })
			Engine.scenes.Add((stage, Stage));
		Engine.Load(0);
		Engine.Frame();
	}

	/// <summary>
	/// "object method [argument]" presses that button on the named active object; the argument is
	/// read as an int, a bool, a scene object's name or else a string. "wait seconds" runs frames
	/// for that long. Then a frame runs (one more after a scene load, for its Start) and the screen
	/// is returned.
	/// </summary>
	public static string Press(string line)
	{
		var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words[0] == "wait")
		{
			for (int frame = 0; frame < float.Parse(words[1]) / Engine.step; frame++)
				Engine.Frame();
			return Screen();
		}
		var target = words.Length > 1 ? GameObject.Find(words[0]) : null;
		if (target == null)
			return "no active object for: " + line;
		if (!target.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod(words[1]) != null))
			return words[0] + " has no method " + words[1];
		target.SendMessage(words[1], words.Length > 2 ? Argument(words[2]) : null);
		if (Engine.Frame())
			Engine.Frame();
		return Screen();
	}

	static object Argument(string word) =>
		int.TryParse(word, out int i) ? i : bool.TryParse(word, out bool b) ? b : named.TryGetValue(word, out var g) && g ? g : word;

	/// <summary>The scene, what it shows and the engine's state, as a player would see it.</summary>
	public static string Screen()
	{
		var screen = $"[{Engine.scenes[Application.loadedLevel].name}] timeScale {Time.timeScale} volume {AudioListener.volume}" +
			$" quality {QualitySettings.GetQualityLevel()} ad {AdsManager.Instance.asked.LastOrDefault() ?? "-"} url {Engine.openedURL ?? "-"}" +
			(Engine.quit ? " QUIT" : "") + "\nprefs " + string.Join(" ", Engine.prefs.Select(p => p.Key + "=" + p.Value));
		foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
			screen += "\n  " + t.gameObject.name + string.Concat(t.gameObject.GetComponents<Component>().Select(Describe));
		return screen;
	}

	static string Describe(Component c) => c switch
	{
		Text x => $" \"{x.text}\"",
		Image x => x.sprite ? $" [{x.sprite.name}]" : $" fill {x.fillAmount:0.##}",
		CarController x => $" at {x.transform.position}, controller {(x.controllerEnabled ? "on" : "off")}, tilt {(x.accelerometer ? "on" : "off")}",
		Behaviour x when !x.enabled => $" ({x.GetType().Name} off)",
		_ => "",
	};

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.SetActive(active);
		return named[name] = g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>Each unset GameObject field of the component gets a hidden object of its name, but those shown.</summary>
	static void Panels(Component owner, GameObject parent, params string[] shown)
	{
		foreach (var f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(owner) == null))
			f.SetValue(owner, Make(f.Name, parent, shown.Contains(f.Name)));
	}

	static void SoundButton(Component owner)
	{
		var on = Art("soundsON");
		var image = Add<Image>("soundSprite");
		image.sprite = on;
		foreach (var (field, value) in new (string, object)[] { ("soundSprite", image), ("soundsONSprite", on), ("soundsOFFSprite", Art("soundsOFF")) })
			owner.GetType().GetField(field).SetValue(owner, value);
	}

	static void Cars()
	{
		Add<VehicleList>("VehicleList").playerCars = Enumerable.Range(0, 10).Select(i =>
		{
			var car = Engine.Prefab("car" + i);
			car.tag = "Player";
			car.AddComponent<CarController>();
			return car;
		}).ToArray();
	}

	static void LiveMenu()
	{
		Panels(Add<option>("option"), null, "menu");
		SoundButton(Add<soundonoff>("soundonoff"));
		Add<livwmenu>("livwmenu");
	}

	static void MainMenu()
	{
		var menu = Add<MenuHandlerMainMenu>("MenuHandlerMainMenu");
		Panels(menu, null, "backgroundMenu", "entranceMenu");
		menu.coinsLabel = Add<Text>("coinsLabel");
		SoundButton(menu);
		menu.musicSource = Add<AudioSource>("musicSource");
		Cars();
		// Showroom runs from the start, so its cool-down has run when the panel first opens.
		var showroom = Add<Showroom>("Showroom");
		showroom.accleration = Add<Image>("accleration", menu.showroom);
		showroom.handling = Add<Image>("handling", menu.showroom);
		showroom.breaking = Add<Image>("breaking", menu.showroom);
		showroom.spawnTransform = Make("spawnTransform").transform;
		showroom.spawnTransform.position = new Vector3(0, 0, 3);
		var handler = menu.showroom.AddComponent<ShowroomHandler>();
		Panels(handler, menu.showroom);
		handler.priceLabel = Add<Text>("priceLabel", handler.buyThisVehicle);
		handler.vehiclePrices = Enumerable.Range(0, 10).Select(i => i * 1000).ToArray();
		handler.arenaForbiddenCarIDs = new[] { 1, 4 };
		handler.highwayForbiddenCarIDs = new[] { 6, 9 };
		handler.showroomCamera = Add<Camera>("showroomCamera", menu.showroom);
		handler.showroomCamera.gameObject.AddComponent<FlareLayer>();
	}

	static void Stage()
	{
		var menu = Add<MenuHandlerGameplay>("MenuHandlerGameplay");
		Panels(menu, null, "gameplayCanvas");
		SoundButton(menu);
		foreach (var type in new[] { ControllerType.controllerType.keypad, ControllerType.controllerType.accelerometer })
		{
			var button = Add<Image>(type.ToString(), menu.optionsMenu);
			button.sprite = Art(type + "Off");
			var controller = button.gameObject.AddComponent<ControllerType>();
			controller._controllerType = type;
			controller.enabledTexture = Art(type + "On");
		}
		var spawner = Add<SceneVehicleSpawner>("SceneVehicleSpawner");
		spawner.transform.position = new Vector3(10, 0, 5);
		spawner.transform.rotation = new Quaternion(0, 0.7071f, 0, 0.7071f);
		Cars();
		Add<AudioSource>("music").gameObject.AddComponent<Soundtracks>();
		Add<AudioSource>("engineSound");
		Panels(Add<horn>("horn"), null);
	}
}
