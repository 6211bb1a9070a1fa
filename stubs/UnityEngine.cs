// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): a plain host that
// lets the game's scripts run outside Unity. It keeps the objects, runs frames of 1/60 s (Awake, Start, Update,
// coroutines), builds scenes by name and keeps PlayerPrefs in a small file. Only the members the game calls,
// plus the host calls that the example makes (PlayerLoop, Input.press, SceneManager.register).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class GameObject {
		public string name;
		public Transform transform;
		internal string scene;
		internal bool destroyed;
		bool active = true;
		List<Component> components = new List<Component> ();
		internal static List<GameObject> all = new List<GameObject> ();

		public GameObject (string name) {
			this.name = name;
			scene = SceneManager.building;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public bool activeSelf { get { return active; } }

		/// <summary>
		/// Only the flag changes here: OnEnable and OnDisable are not called, and children go on
		/// running. In Unity, deactivating an object also deactivates its children.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
		}

		public Component AddComponent (Type type) {
			Component component = (Component) Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T AddComponent<T> () where T : Component {
			return (T) AddComponent (typeof (T));
		}

		public T GetComponent<T> () {
			foreach (Component component in components) {
				if (component is T) {
					return (T) (object) component;
				}
			}
			return default (T);
		}

		// Itself first, then its children and theirs.
		public T GetComponentInChildren<T> () where T : class {
			// Inactive children are searched too, where Unity returns only components found on
			// active objects.
			T found = GetComponent<T> ();
			foreach (GameObject child in all) {
				if (found == null && child.transform.parent == transform) {
					found = child.GetComponentInChildren<T> ();
				}
			}
			return found;
		}

		// Calls the method on each of its components that has it, private or not, as Unity's messages do.
		public void SendMessage (string methodName, object value) {
			// A missing receiver is skipped silently, as is a method whose parameter count does
			// not match. Unity's SendMessage logs an error when no receiver is found.
			foreach (MonoBehaviour behaviour in behaviours ()) {
				PlayerLoop.call (behaviour, methodName, value);
			}
		}

		public static GameObject Find (string name) {
			return all.Find (o => o.name == name && o.active);
		}

		internal List<MonoBehaviour> behaviours () {
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (Component component in components) {
				if (component is MonoBehaviour) {
					list.Add ((MonoBehaviour) component);
				}
			}
			return list;
		}

		internal void destroy () {
			destroyed = true;
			all.Remove (this);
		}
	}

	public class Component {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>
		/// A yield of null, or of anything that is not a wait, is due at once. So a coroutine
		/// started in Update steps again in that same frame's coroutine pass, where Unity would
		/// resume it on the next frame.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine coroutine = new Coroutine (this, routine);
			coroutine.step ();
			return coroutine;
		}

		public void StopCoroutine (Coroutine routine) {
			if (routine != null) {
				PlayerLoop.coroutines.Remove (routine);
			}
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal double due;
		IEnumerator routine;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		// Runs up to the next yield; a wait puts it back in the loop until its time has passed.
		internal void step () {
			PlayerLoop.coroutines.Remove (this);
			if (routine.MoveNext ()) {
				YieldInstruction wait = routine.Current as YieldInstruction;
				due = PlayerLoop.time + (wait == null ? 0 : wait.seconds);
				PlayerLoop.coroutines.Add (this);
			}
		}
	}

	public class YieldInstruction {
		internal float seconds;
	}

	public class WaitForSeconds : YieldInstruction {
		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	// Game time and real time are the same here.
	public class WaitForSecondsRealtime : YieldInstruction {
		public WaitForSecondsRealtime (float seconds) {
			this.seconds = seconds;
		}
	}

	// The host's frame loop.
	public static class PlayerLoop {
		public const float frameTime = 1f / 60;
		internal static double time;
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		// Systems that advance each frame after the scripts' Update and coroutines (the tweens).
		public static event Action<float> systems;

		public static void run (float seconds) {
			for (int i = 0; i < Math.Round (seconds / frameTime); i++) {
				frame ();
			}
		}

		public static void frame () {
			time += frameTime;
			Input.next ();
			List<MonoBehaviour> running = behaviours ();
			// Awake and Start both run at the top of the next frame after an object is made, while
			// Unity calls Awake as the object is created or loaded.
			List<MonoBehaviour> starting = running.FindAll (b => !b.started);
			foreach (MonoBehaviour behaviour in starting) {
				behaviour.started = true;
				call (behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in starting) {
				call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in running) {
				if (!behaviour.gameObject.destroyed) {
					call (behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray ()) {
				if (coroutine.owner.gameObject.destroyed) {
					coroutines.Remove (coroutine);
				} else if (coroutines.Contains (coroutine) && time >= coroutine.due - 1e-6) {
					coroutine.step ();
				}
			}
			if (systems != null) {
				systems (frameTime);
			}
		}

		// The app gets (true) or loses (false) the focus.
		public static void focus (bool status) {
			foreach (MonoBehaviour behaviour in behaviours ()) {
				call (behaviour, "OnApplicationFocus", status);
			}
		}

		static List<MonoBehaviour> behaviours () {
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject o in GameObject.all) {
				if (o.activeSelf) {
					list.AddRange (o.behaviours ());
				}
			}
			return list;
		}

		internal static void call (MonoBehaviour behaviour, string name, params object[] args) {
			MethodInfo method = behaviour.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.GetParameters ().Length == args.Length) {
				method.Invoke (behaviour, args);
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Sprite {
		public string name;
	}

	// Sound is not played here.
	public class AudioSource : Component {
		public void Play () {
		}

		public void Stop () {
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	// Animations are not played here.
	public class Animator : Component {
		public float speed = 1;

		public void Play (string stateName, int layer, float normalizedTime) {
		}
	}

	public class SerializeField : Attribute {
	}

	// Kept as "key=value" lines in a file beside the program, read and written on each call.
	public static class PlayerPrefs {
		public static string path = "playerprefs.txt";

		public static float GetFloat (string key, float defaultValue) {
			Dictionary<string, string> prefs = load ();
			return prefs.ContainsKey (key) ? float.Parse (prefs [key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat (string key, float value) {
			Dictionary<string, string> prefs = load ();
			prefs [key] = value.ToString ("R", CultureInfo.InvariantCulture);
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> pref in prefs) {
				lines.Add (pref.Key + "=" + pref.Value);
			}
			File.WriteAllLines (path, lines);
		}

		public static void DeleteAll () {
			File.Delete (path);
		}

		static Dictionary<string, string> load () {
			Dictionary<string, string> prefs = new Dictionary<string, string> ();
			if (File.Exists (path)) {
				foreach (string line in File.ReadAllLines (path)) {
					int split = line.IndexOf ('=');
					prefs [line.Substring (0, split)] = line.Substring (split + 1);
				}
			}
			return prefs;
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		// The upper bound is excluded.
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public static class Mathf {
		public static float Ceil (float f) {
			return (float) Math.Ceiling (f);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public enum KeyCode {
		Escape
	}

	public static class Input {
		static List<KeyCode> pressed = new List<KeyCode> ();
		static List<KeyCode> down = new List<KeyCode> ();

		// The host presses a key: GetKeyDown answers true for the next frame.
		public static void press (KeyCode key) {
			pressed.Add (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}

		internal static void next () {
			down = pressed;
			pressed = new List<KeyCode> ();
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		static int timeout;

		public static int sleepTimeout {
			get { return timeout; }
			set {
				timeout = value;
				Debug.Log (value == SleepTimeout.NeverSleep ? "Screen: kept awake" : "Screen: sleeps after " + value + " s");
			}
		}
	}

	public static class Application {
		public delegate void AdvertisingIdentifierCallback (string advertisingId, bool trackingEnabled, string errorMsg);

		public static event Action quitting;

		public static void Quit () {
			Debug.Log ("Application: quit");
			if (quitting != null) {
				quitting ();
			}
		}

		// There is no advertising id on this platform: the callback is not called.
		public static bool RequestAdvertisingIdentifierAsync (AdvertisingIdentifierCallback callback) {
			return false;
		}
	}
}

namespace UnityEngine.UI {
	public class Button : Component {
		public bool interactable = true;
	}

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Color color = new Color (1, 1, 1, 1);
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode {
		Single,
		Additive
	}

	public static class SceneManager {
		static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static string building;

		// The host says how a scene's objects are made.
		public static void register (string sceneName, Action build) {
			builders [sceneName] = build;
		}

		public static void LoadScene (string sceneName) {
			foreach (GameObject o in GameObject.all.ToArray ()) {
				o.destroy ();
			}
			LoadSceneAsync (sceneName, LoadSceneMode.Additive);
		}

		/// <summary>
		/// The scene is built at once and nothing is returned. Unity's LoadSceneAsync returns an
		/// AsyncOperation and completes on later frames.
		/// </summary>
		public static void LoadSceneAsync (string sceneName, LoadSceneMode mode) {
			if (mode == LoadSceneMode.Single) {
				LoadScene (sceneName);
				return;
			}
			building = sceneName;
			builders [sceneName] ();
			building = null;
		}

		public static void UnloadSceneAsync (string sceneName) {
			foreach (GameObject o in GameObject.all.ToArray ()) {
				if (o.scene == sceneName) {
					o.destroy ();
				}
			}
		}
	}
}
