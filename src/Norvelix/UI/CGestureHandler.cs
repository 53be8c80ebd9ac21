using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Norvelix.UI {
	// Taps and swipes on an object, from the pointer events of its EventTrigger.
	public class CGestureHandler {
		public Action<Vector2> OnTapListeners;
		public Action<SwipeEventData> OnStartSwipeListeners;
		public Action<SwipeEventData> OnSwipingListeners;
		public Action<SwipeEventData> OnEndSwipeListeners;

		private EventTrigger m_trigger;

		public CGestureHandler(GameObject go) {
			m_trigger = go.GetComponent<EventTrigger>();
			if (m_trigger == null) {
				m_trigger = go.AddComponent<EventTrigger>();
			}
		}

		// A tap: down and up with no drag between them, at the up position.
		public void SetTappable() {
			m_trigger.AddEventTriggerListener(EventTriggerType.PointerClick, data => {
				OnTapListeners?.Invoke(((PointerEventData)data).position);
			});
		}

		public void SetDraggable() {
			m_trigger.AddEventTriggerListener(EventTriggerType.BeginDrag, data => OnStartSwipeListeners?.Invoke(Swipe(data)));
			m_trigger.AddEventTriggerListener(EventTriggerType.Drag, data => OnSwipingListeners?.Invoke(Swipe(data)));
			m_trigger.AddEventTriggerListener(EventTriggerType.EndDrag, data => OnEndSwipeListeners?.Invoke(Swipe(data)));
		}

		private static SwipeEventData Swipe(BaseEventData data) {
			PointerEventData pointer = (PointerEventData)data;
			return new SwipeEventData { Delta = pointer.delta, Position = pointer.position };
		}
	}
}
