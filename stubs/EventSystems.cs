// Stand-in for the Unity engine (host): UnityEngine.EventSystems, with the host's pointer input (one finger, screen = world coordinates).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
	public class BaseEventData {}

	public class PointerEventData : BaseEventData {
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
	}

	public enum EventTriggerType {
		PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll,
		UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
	}

	public class EventTrigger : MonoBehaviour {
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> {}

		[Serializable]
		public class Entry {
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers { get; set; } = new List<Entry>();
	}

	// (host) Unity's order: down, begin drag (after 10 px), drag..., up, click if no drag, end drag.
	public static class EventSystem {
		internal static PointerEventData s_data;
		static GameObject s_press, s_drag;
		static bool s_dragging;

		/// <summary>
		/// Only the pressed object gets events, and the class is static; Unity's EventSystem is a
		/// component that also sends PointerEnter, PointerExit, Drop, Scroll and selection events.
		/// </summary>
		public static void PointerDown(Vector2 screen) {
			s_data = new PointerEventData { position = screen, pressPosition = screen };
			s_dragging = false;
			GameObject hit = Raycast(screen);
			s_press = Handler(hit, true);
			s_drag = Handler(hit, false);
			Send(s_press, EventTriggerType.PointerDown);
		}

		public static void PointerMove(Vector2 screen) {
			if (s_data == null) {
				return;
			}
			s_data.delta = screen - s_data.position;
			s_data.position = screen;
			if (!s_dragging && s_drag != null && Vector2.Distance(screen, s_data.pressPosition) >= 10) {
				s_dragging = true;
				Send(s_drag, EventTriggerType.BeginDrag);
			}
			if (s_dragging) {
				Send(s_drag, EventTriggerType.Drag);
			}
		}

		public static void PointerUp(Vector2 screen) {
			if (s_data == null) {
				return;
			}
			s_data.delta = screen - s_data.position;
			s_data.position = screen;
			Send(s_press, EventTriggerType.PointerUp);
			if (!s_dragging) {
				Send(s_press, EventTriggerType.PointerClick);
				Button button = s_press?.GetComponent<Button>();
				if (button != null) {
					button.onClick.Invoke();
				}
			} else {
				Send(s_drag, EventTriggerType.EndDrag);
			}
			s_data = null;
		}

		// The topmost Graphic is the last hit in depth-first order.
		static GameObject Raycast(Vector2 p) {
			GameObject hit = null;
			foreach (GameObject root in Host.Roots) {
				foreach (Graphic g in root.GetComponentsInChildren<Graphic>(false)) {
					RectTransform rt = g.rectTransform;
					Vector3 s = rt.lossyScale, c = rt.position;
					// The hit test takes the RectTransform position as the rect's centre and
					// ignores rotation and masks, while Unity's GraphicRaycaster uses the pivot
					// and rotation.
					if (g.enabled && g.raycastTarget && Math.Abs(p.x - c.x) * 2 <= Math.Abs(rt.sizeDelta.x * s.x) && Math.Abs(p.y - c.y) * 2 <= Math.Abs(rt.sizeDelta.y * s.y)) {
						hit = g.gameObject;
					}
				}
			}
			return hit;
		}

		static GameObject Handler(GameObject g, bool press) {
			for (Transform t = g?.transform; t != null; t = t.parent) {
				if (t.GetComponent<EventTrigger>() != null || press && t.GetComponent<Button>() != null) {
					return t.gameObject;
				}
			}
			return null;
		}

		static void Send(GameObject target, EventTriggerType type) {
			EventTrigger trigger = target?.GetComponent<EventTrigger>();
			if (trigger == null) {
				return;
			}
			foreach (EventTrigger.Entry e in trigger.triggers.ToArray()) {
				if (e.eventID == type) {
					e.callback.Invoke(s_data);
				}
			}
		}
	}
}
