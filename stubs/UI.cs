// Stand-in for the Unity engine (host): UnityEngine.Events and UnityEngine.UI (no rendering: a Graphic is a rect that catches the pointer).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent {
		[NonSerialized] List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_listeners.Add(call);
		public void RemoveAllListeners() => m_listeners.Clear();

		public void Invoke() {
			foreach (UnityAction a in m_listeners.ToArray()) {
				a();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> {
		[NonSerialized] List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => m_listeners.Add(call);
		public void RemoveAllListeners() => m_listeners.Clear();

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> a in m_listeners.ToArray()) {
				a(arg0);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }

		public void SetNativeSize() {
			if (sprite != null) {
				rectTransform.sizeDelta = sprite.rect.size;
			}
		}
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	/// <summary>
	/// This Button only holds onClick and has no pointer handler, unlike Unity's, which invokes
	/// onClick itself when clicked.
	/// </summary>
	public class Button : MonoBehaviour {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
