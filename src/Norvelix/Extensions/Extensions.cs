/*
 * Extension helpers for UI images, new child objects, list shuffling and event trigger listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Norvelix {
	public static class Extensions {
		public static float Alpha(this Image image) {
			return image.color.a;
		}

		public static void SetAlpha(this Image image, float alpha) {
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}

		/// <summary>
		/// Native sprite size comes first, so the larger side is then scaled to max from the
		/// sprite's own shape.
		/// </summary>
		public static void SetMaxSize(this Image image, float max) {
			image.SetNativeSize();
			image.rectTransform.SetMaxSize(max);
		}

		public static T AddChildComponent<T>(this GameObject parent, string name) where T : Component {
			GameObject child = new GameObject(name);
			// With false, the new child keeps its identity local transform, so it sits at the
			// parent's origin.
			child.transform.SetParent(parent.transform, false);
			return child.AddComponent<T>();
		}

		/// <summary>
		/// Fisher–Yates shuffle from the last index down, using the shared random from
		/// MathExtensions: slot i swaps with a random j in 0..i. With 3 items, i=2 picks j in 0..2,
		/// then i=1 picks j in 0..1.
		/// </summary>
		public static void Shuffle<T>(this List<T> list) {
			System.Random random = MathExtensions.GetRandom();
			for (int i = list.Count - 1; i > 0; i--) {
				int j = random.Next(0, i + 1);
				T item = list[i];
				list[i] = list[j];
				list[j] = item;
			}
		}

		/// <summary>
		/// Adds a new entry on each call, so adding twice for the same type makes the action run
		/// twice.
		/// </summary>
		public static void AddEventTriggerListener(this EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action) {
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = type;
			entry.callback.AddListener(action);
			trigger.triggers.Add(entry);
		}
	}
}
