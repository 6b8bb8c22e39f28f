// Stand-in for the Unity engine's object model (UnityEngine): objects, components, transforms and
// scripts. It keeps their state and runs the scripts' messages through Host; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed or missing object is false and == null, as in the engine.
		public static implicit operator bool (Object o) { return !Dead (o); }
		public static bool operator == (Object a, Object b) { return Dead (a) ? Dead (b) : !Dead (b) && ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }
		static bool Dead (Object o) { return (object)o == null || o.destroyed; }

		// Copies the object tree with its components' field values, points references within the tree at
		// the copies, and wakes the copy at once.
		public static T Instantiate<T> (T original) where T : Object
		{
			// Only a GameObject can be copied here: passing a component throws this error, whereas
			// Unity copies the component's object and returns the copied component.
			GameObject source = original as GameObject;
			if (source == null) {
				throw new ArgumentException ("The Object you want to instantiate is null.");
			}
			var map = new Dictionary<Object, Object> ();
			GameObject copy = null;
			Host.Build (() => {
				copy = Clone (source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.Where (p => p.Key is Component)) {
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
				}
			});
			return copy as T;
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.name) { tag = source.tag, active = source.active };
			foreach (Component c in source.comps) {
				map [c] = c is Transform && !(c is RectTransform) ? copy.transform : copy.AddComponent (c.GetType ());
			}
			copy.transform.SetParent (parent, false);
			map [source] = copy;
			foreach (Transform child in source.children) {
				Clone (child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// Serialized fields only: public ones of the scripts, all of the engine's own components' (the
		// hierarchy is kept by GameObject, so it is not copied).
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof (Component); t = t.BaseType) {
				foreach (var f in t.GetFields (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
					if (f.IsPublic || t.Assembly == typeof (Object).Assembly) {
						f.SetValue (to, Remap (f.GetValue (from), map));
					}
				}
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue (o, out Object copy)) {
				return copy;
			}
			if (value is Array array && typeof (Object).IsAssignableFrom (array.GetType ().GetElementType ())) {
				Array result = (Array)array.Clone ();
				for (int i = 0; i < array.Length; i++) {
					result.SetValue (Remap (array.GetValue (i), map), i);
				}
				return result;
			}
			return value;
		}

		public static void Destroy (Object o) { Host.doomed.Add (o); }

		public static void DontDestroyOnLoad (Object target) { Host.Root ((GameObject)target).keep = true; }

		public static T FindObjectOfType<T> () where T : Object
		{
			return Host.objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, prefab, keep;
		internal List<Component> comps = new List<Component> ();
		internal Transform parent;
		internal List<Transform> children = new List<Transform> ();

		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			prefab = Host.makingPrefab;
			if (!prefab) {
				Host.objects.Add (this);
			}
			AddComponent<Transform> ();
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			active = value;
			if (value && Host.building == 0) {
				Host.WakeTree (this);
			}
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		internal Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			if (c is Transform t) {
				comps.Remove (transform);
				comps.Insert (0, t);
				transform = t;
			} else {
				comps.Add (c);
			}
			if (Host.building > 0) {
				Host.pending.Add (c);
			} else {
				Host.Wake (c);
			}
			return c;
		}

		public T GetComponent<T> () { return comps.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return comps.OfType<T> ().ToArray (); }
		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> ().FirstOrDefault (); }

		public T[] GetComponentsInChildren<T> ()
		{
			if (!activeInHierarchy) {
				return new T[0];
			}
			return comps.OfType<T> ().Concat (children.SelectMany (k => k.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null) {
					return c;
				}
			}
			return default (T);
		}

		/// <summary>
		/// Matches the whole name only, so a path such as "Canvas/Gas" finds nothing here, whereas
		/// Unity follows the path down the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Host.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Host.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}

		public void SendMessage (string message, object value = null)
		{
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour> ().ToArray ()) {
				Host.Send (b, message, value);
			}
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public void SendMessage (string message, object value = null) { gameObject.SendMessage (message, value); }

		internal virtual void OnWake () { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal override void OnWake () { Host.Send (this, "Awake"); }

		/// <summary>
		/// Returns nothing, whereas Unity returns a Coroutine that can later be stopped.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { Host.StartRoutine (this, routine); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles, localScale = Vector3.one;

		public Transform parent { get { return gameObject.parent; } }
		public int childCount { get { return gameObject.children.Count; } }
		public Transform GetChild (int index) { return gameObject.children [index]; }

		public Vector3 position {
			// Positions add up without the parents' rotation or scale, unlike Unity, which applies
			// both.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parent?.gameObject.children.Remove (this);
			gameObject.parent = newParent;
			newParent?.gameObject.children.Add (this);
			if (worldPositionStays) {
				position = world;
			}
		}

		/// <summary>
		/// Moves along the parent's axes and ignores the object's rotation, whereas Unity by
		/// default moves along the object's own rotated axes.
		/// </summary>
		public void Translate (Vector3 translation) { localPosition += translation; }

		// Children are placed without rotation or scale, and so is a local point.
		public Vector3 TransformPoint (Vector3 point) { return position + point; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta = new Vector2 (100, 100);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max) { }
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip) { }
	}

	/// <summary>
	/// Does nothing here: AddComponent adds no required component, unlike Unity, which adds it
	/// first.
	/// </summary>
	public class RequireComponent : Attribute
	{
		public RequireComponent (Type type) { }
	}
}
