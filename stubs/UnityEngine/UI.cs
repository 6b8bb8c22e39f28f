// Stand-in for the Unity engine's UI and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): texts, images, buttons, event triggers and the UI raycast.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> calls = new List<Action> ();

		public void AddListener (Action call) { calls.Add (call); }
		public void Invoke ()
		{
			foreach (Action call in calls.ToArray ()) {
				call ();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent ();
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown, PointerUp }

	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; internal set; }

		internal override void OnWake () { current = this; }

		// The active UI objects with an Image whose rectangle, centred on its position, holds the point.
		public void RaycastAll (PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			// Unlike Unity, which clears the list first and sorts hits front to back, this stub
			// adds matches to the caller's list, unsorted, in the host's object order.
			foreach (GameObject g in Host.objects.ToArray ()) {
				if (g.activeInHierarchy && g.GetComponent<Image> () != null && g.transform is RectTransform rect
					&& Mathf.Abs (eventData.position.x - rect.position.x) <= rect.sizeDelta.x / 2
					&& Mathf.Abs (eventData.position.y - rect.position.y) <= rect.sizeDelta.y / 2) {
					raycastResults.Add (new RaycastResult { gameObject = g });
				}
			}
		}
	}

	public class PointerEventData
	{
		public Vector2 position;

		public PointerEventData (EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventTrigger : MonoBehaviour
	{
		public class Entry
		{
			public EventTriggerType eventID;
			public UnityEvent callback = new UnityEvent ();
		}

		public List<Entry> triggers = new List<Entry> ();
	}
}
