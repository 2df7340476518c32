// Stand-in for the Unity engine, not Unity: only the API that the game's scripts, the example and
// the tests call, with the engine behaviour the scripts rely on. Engine is the host's side: the
// build's scenes, scene loading, prefabs and the frame step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Scene lists, prefs and frame timing here live only in these statics, which Reset clears;
	/// Unity keeps prefs on disk between runs.
	/// </summary>
	public static class Engine
	{
		public static float step = 0.02f;
		public static readonly List<(string name, Action build)> scenes = new();
		public static readonly Dictionary<string, object> prefs = new();
		public static string openedURL;
		public static bool quit;
		internal static readonly List<GameObject> objects = new();
		internal static readonly List<Object> doomed = new();
		internal static bool loading;
		internal static int loadedLevel, pending = -1;

		/// <summary>Empties the scene and the prefs and restores the engine's defaults.</summary>
		public static void Reset()
		{
			Clear();
			prefs.Clear();
			pending = -1;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			QualitySettings.SetQualityLevel(0);
			openedURL = null;
			quit = false;
		}

		/// <summary>An object outside the scene, as a prefab asset is.</summary>
		public static GameObject Prefab(string name)
		{
			var prefab = new GameObject(name);
			objects.Remove(prefab);
			return prefab;
		}

		/// <summary>Replaces the scene's objects with the scene's own, then wakes the active ones.</summary>
		public static void Load(int index)
		{
			Clear();
			loadedLevel = index;
			loading = true;
			scenes[index].build();
			loading = false;
			foreach (var g in objects.Where(g => g.activeInHierarchy).ToList())
				g.Wake();
		}

		/// <summary>
		/// One frame: Start for behaviours not started yet, Update on active ones, then the
		/// destroys and a scene load asked for in it. Returns whether a scene was loaded.
		/// </summary>
		public static bool Frame()
		{
			// Each frame lasts exactly step seconds times timeScale, unlike Unity, where deltaTime
			// follows the real time between frames; only Start and Update run here, while Unity
			// also calls FixedUpdate and LateUpdate.
			Time.deltaTime = step * Time.timeScale;
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
				if (b.enabled && b.gameObject.activeInHierarchy)
					b.Call("Update");
			// Only destroyed GameObjects leave the scene here; a Destroy on a single component is
			// dropped, unlike Unity, which removes that component.
			foreach (var g in doomed.OfType<GameObject>())
				Remove(g);
			doomed.Clear();
			if (pending < 0)
				return false;
			int index = pending;
			pending = -1;
			Load(index);
			return true;
		}

		static void Clear()
		{
			objects.ToList().ForEach(Remove);
			doomed.Clear();
		}

		static void Remove(GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			objects.Remove(g);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) => o is not null && !o.destroyed;

		// As in Unity, a destroyed object equals null and is false.
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType<Object>().FirstOrDefault(type.IsInstanceOfType);

		/// <summary>Components on active scene objects, enabled or not; never prefabs.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			((GameObject)original).Clone(position, rotation);

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.doomed.Add(obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new();

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (Engine.objects.Contains(this) && !Engine.loading && activeInHierarchy)
				Wake(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>Objects that become active in the hierarchy get Awake (once) and OnEnable.</summary>
		public void SetActive(bool value)
		{
			var before = Engine.objects.Where(g => g.activeInHierarchy).ToList();
			// Deactivating calls no OnDisable in this stub, unlike Unity.
			activeSelf = value;
			if (!Engine.loading)
				foreach (var g in Engine.objects.Where(g => g.activeInHierarchy).Except(before).ToList())
					g.Wake();
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>Calls the method on every component that has it.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var b in GetComponents<MonoBehaviour>())
				received |= b.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		internal void Wake()
		{
			foreach (var c in components.ToList())
				Wake(c);
		}

		static void Wake(Component c)
		{
			if (c is not MonoBehaviour b)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				b.Call("Awake");
			}
			if (b.enabled)
				b.Call("OnEnable");
		}

		internal GameObject Clone(Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(name + "(Clone)") { tag = tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.components.AddRange(components.Where(c => c is not Transform).Select(c => c.CopyTo(copy)));
			copy.Wake();
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		/// <summary>Calls the named method, private or not; an exception is logged, as Unity does.</summary>
		internal bool Call(string method, object value = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (Exception e)
			{
				Debug.LogError(e.InnerException ?? e);
			}
			return m != null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public record struct Vector3(float x, float y, float z)
	{
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public record struct Quaternion(float x, float y, float z, float w)
	{
		public static Quaternion identity => new(0, 0, 0, 1);
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class AudioSource : Behaviour { }
	public class Camera : Behaviour { }
	public class FlareLayer : Behaviour { }
	public class Animator : Behaviour { }

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index) => level = index;
		public static int GetQualityLevel() => level;
	}

	/// <summary>Kept in memory; a missing key reads 0 or "".</summary>
	public static class PlayerPrefs
	{
		public static int GetInt(string key) => Engine.prefs.GetValueOrDefault(key) is int i ? i : 0;
		public static string GetString(string key) => Engine.prefs.GetValueOrDefault(key) as string ?? "";
		public static void SetInt(string key, int value) => Engine.prefs[key] = value;
		public static void SetString(string key, string value) => Engine.prefs[key] = value;
		public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
	}

	public static class Application
	{
		/// <summary>
		/// Setting it changes no frame timing here, unlike Unity.
		/// </summary>
		public static int targetFrameRate;
		public static int loadedLevel => Engine.loadedLevel;

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.pending = index;

		public static void LoadLevel(string name)
		{
			int index = Engine.scenes.FindIndex(s => s.name == name);
			if (index < 0)
				Debug.LogError($"Level '{name}' couldn't be loaded because it has not been added to the build settings.");
			else
				LoadLevel(index);
		}

		/// <summary>
		/// Quit and OpenURL only record the call, where Unity quits the player and opens the page.
		/// </summary>
		public static void Quit() => Engine.quit = true;
		public static void OpenURL(string url) => Engine.openedURL = url;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		float fill = 1;

		public float fillAmount
		{
			get => fill;
			set => fill = Math.Clamp(value, 0, 1);
		}
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour { }
}
