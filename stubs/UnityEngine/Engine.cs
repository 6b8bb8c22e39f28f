// Stand-in for the Unity engine's player loop and services (scenes, resources, player prefs, input,
// time, log). Host is the engine's side that the example and the tests drive: it registers scenes and
// prefabs, runs frames of 0.02 s and passes on input, clicks and the contacts that physics would report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Component> pending = new List<Component> ();
		internal static List<Object> doomed = new List<Object> ();
		internal static List<Func<bool>> tickers = new List<Func<bool>> ();
		internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object> ();
		internal static int building, frame;
		internal static bool makingPrefab;
		internal static string sceneName = "", sceneToLoad;
		static List<Routine> routines = new List<Routine> ();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		// Forgets every object, scene, prefab, pref, input and time, for a fresh start.
		public static void Reset ()
		{
			objects.Clear ();
			pending.Clear ();
			doomed.Clear ();
			tickers.Clear ();
			prefabs.Clear ();
			routines.Clear ();
			scenes.Clear ();
			building = frame = 0;
			sceneName = "";
			sceneToLoad = null;
			Time.timeScale = 1;
			Time.time = 0;
			PlayerPrefs.DeleteAll ();
			Input.axes.Clear ();
			Input.keys.Clear ();
			Input.nextKeys.Clear ();
			Input.touches.Clear ();
			Input.nextTouches.Clear ();
			EventSystem.current = null;
		}

		public static void Scene (string name, Action build) { scenes [name] = build; }

		// A prefab is outside the scene: it is never woken nor updated, only copied by Instantiate.
		public static void Prefab (string path, Func<GameObject> build)
		{
			makingPrefab = true;
			try {
				prefabs [path] = build ();
			} finally {
				makingPrefab = false;
			}
		}

		// Awake waits until every object that build makes is built and wired, then runs in creation order.
		public static void Build (Action build)
		{
			List<Component> outer = pending;
			pending = new List<Component> ();
			building++;
			try {
				build ();
			} finally {
				building--;
			}
			List<Component> batch = pending;
			pending = outer;
			foreach (Component c in batch) {
				Wake (c);
			}
		}

		public static void Load (string name)
		{
			foreach (GameObject g in objects.ToArray ()) {
				if (!Root (g).keep) {
					Kill (g);
				}
			}
			sceneName = name;
			Console.WriteLine ("Scene loaded: " + name);
			Build (scenes.TryGetValue (name, out Action build) ? build : () => { });
		}

		public static void Frame (int count = 1)
		{
			for (int n = 0; n < count; n++) {
				frame++;
				Time.time += Time.deltaTime;
				Input.keys = Input.nextKeys;
				Input.nextKeys = new HashSet<KeyCode> ();
				Input.touches = Input.nextTouches;
				Input.nextTouches = new List<Touch> ();
				MonoBehaviour[] behaviours = objects.SelectMany (g => g.comps).OfType<MonoBehaviour> ().ToArray ();
				foreach (MonoBehaviour b in behaviours.Where (b => !b.started && Live (b))) {
					b.started = true;
					Send (b, "Start");
				}
				Call (behaviours, "FixedUpdate");
				Call (behaviours, "Update");
				foreach (Routine r in routines.ToArray ()) {
					if (r.owner == null || !r.owner.gameObject.activeInHierarchy) {
						routines.Remove (r);
					} else if (r.frame < frame && Time.time >= r.until - 0.0001f && !Step (r)) {
						routines.Remove (r);
					}
				}
				foreach (Func<bool> tick in tickers.ToArray ()) {
					if (!tick ()) {
						tickers.Remove (tick);
					}
				}
				Call (behaviours, "LateUpdate");
				foreach (Object o in doomed.ToArray ()) {
					Kill (o);
				}
				doomed.Clear ();
				if (sceneToLoad != null) {
					string next = sceneToLoad;
					sceneToLoad = null;
					Load (next);
				}
			}
		}

		static bool Live (Behaviour b) { return b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		static void Call (MonoBehaviour[] behaviours, string message)
		{
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && Live (b)) {
					Send (b, message);
				}
			}
		}

		internal static void Wake (Component c)
		{
			if (c.awoken || c.destroyed || c.gameObject.prefab || !c.gameObject.activeInHierarchy) {
				return;
			}
			c.awoken = true;
			c.OnWake ();
		}

		internal static void WakeTree (GameObject g)
		{
			foreach (Component c in g.comps.ToArray ()) {
				Wake (c);
			}
			foreach (Transform child in g.children.ToArray ()) {
				WakeTree (child.gameObject);
			}
		}

		internal static GameObject Root (GameObject g)
		{
			return g.transform.parent == null ? g : Root (g.transform.parent.gameObject);
		}

		static void Kill (Object o)
		{
			if (o.destroyed) {
				return;
			}
			if (o is GameObject g) {
				foreach (Transform child in g.children.ToArray ()) {
					Kill (child.gameObject);
				}
				g.transform.SetParent (null);
				g.comps.ForEach (c => c.destroyed = true);
				objects.Remove (g);
			} else if (o is Component c) {
				c.gameObject.comps.Remove (c);
			}
			o.destroyed = true;
		}

		// Messages reach public and private methods; an exception is logged, as the engine does.
		internal static void Send (Component target, string message, object value = null)
		{
			var key = (target.GetType (), message);
			if (!methods.TryGetValue (key, out MethodInfo method)) {
				methods [key] = method = target.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (method != null) {
				Guard (() => method.Invoke (target, method.GetParameters ().Length == 0 ? null : new [] { value }));
			}
		}

		internal static void Guard (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Exception error = e is TargetInvocationException ? e.InnerException : e;
				Debug.LogError (error.GetType ().Name + ": " + error.Message + " (" + error.StackTrace.Split ('\n') [0].Trim () + ")");
			}
		}

		internal static void StartRoutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Step (r)) {
				routines.Add (r);
			}
		}

		static bool Step (Routine r)
		{
			bool more = false;
			Guard (() => more = r.body.MoveNext ());
			r.frame = frame;
			r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			return more;
		}

		// The scene's object of that name, active or not, else the first one with that tag.
		public static GameObject Find (string name)
		{
			return objects.FirstOrDefault (g => string.Equals (g.name, name, StringComparison.OrdinalIgnoreCase)) ?? GameObject.FindGameObjectWithTag (name);
		}

		public static void Axis (string name, float value) { Input.axes [name] = value; }
		public static void Key (KeyCode key) { Input.nextKeys.Add (key); }
		public static void Touch (Vector2 position, TouchPhase phase = TouchPhase.Began) { Input.nextTouches.Add (new Touch { position = position, phase = phase }); }

		public static void Click (GameObject g)
		{
			Button button = g.GetComponent<Button> ();
			if (button != null && button.enabled && g.activeInHierarchy) {
				Guard (button.onClick.Invoke);
			}
		}

		public static void Pointer (GameObject g, EventTriggerType type)
		{
			EventTrigger trigger = g.GetComponent<EventTrigger> ();
			if (trigger != null && g.activeInHierarchy) {
				foreach (EventTrigger.Entry entry in trigger.triggers.Where (e => e.eventID == type)) {
					Guard (entry.callback.Invoke);
				}
			}
		}

		// What physics would report: a trigger message with other's collider, a collision message with a
		// Collision2D of other.
		public static void Contact (string message, GameObject target, GameObject other)
		{
			Collider2D collider = other.GetComponent<Collider2D> ();
			target.SendMessage (message, message.StartsWith ("OnTrigger") ? collider : new Collision2D { gameObject = other, transform = other.transform, collider = collider });
		}
	}

	public static class Resources
	{
		public static Object Load (string path) { return Host.prefabs.TryGetValue (path, out Object prefab) ? prefab : null; }
		/// <summary>
		/// Here this does nothing and returns nothing. Unity unloads unreferenced assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets () { }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in this dictionary and are lost when the process ends. Unity writes them
		/// to persistent storage.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) { return prefs.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static string GetString (string key, string defaultValue = "") { return prefs.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Application
	{
		public static string persistentDataPath {
			get {
				// The folder comes from an environment variable, with a fallback under local
				// application data, and is created on each read. Unity gives a fixed platform
				// path.
				string path = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH") ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "Game");
				Directory.CreateDirectory (path);
				return path;
			}
		}
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float> ();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> (), nextKeys = new HashSet<KeyCode> ();
		internal static List<Touch> touches = new List<Touch> (), nextTouches = new List<Touch> ();
		public static Vector3 mousePosition;

		/// <summary>
		/// The stored value is returned as set, with no smoothing. Unity's GetAxis smooths keyboard
		/// and joystick input toward the target.
		/// </summary>
		public static float GetAxis (string name) { return axes.TryGetValue (name, out float value) ? value : 0; }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches [index]; }
	}

	public static class Time
	{
		public static float timeScale = 1;

		public static float time { get; internal set; }
		/// <summary>
		/// Every frame lasts exactly 0.02 s times the time scale. In Unity, deltaTime is the
		/// measured duration of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.Error.WriteLine ("Error: " + message); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene (string name) { Host.sceneToLoad = name; }
		public static Scene GetActiveScene () { return new Scene { name = Host.sceneName }; }
	}
}
