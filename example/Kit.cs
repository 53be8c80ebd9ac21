/*
 * Builds UI objects and components in code with fixed layout. Each helper creates a GameObject
 * under a parent, sets its RectTransform's anchored position and size, and then adds and fills a
 * component. Img, Txt and Canvas all go through Obj, and Scale and Fade go through Tween, so
 * layout and shared tween setup each live in one place.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvelix.Core;
using Norvelix.Tween;

namespace Example {
	// Scene-building helpers: what a scene file would hold, made in code.
	static class Kit {
		public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100) {
			GameObject go = new GameObject(name);
			RectTransform rt = (RectTransform)go.transform;
			// Passing false keeps the given local anchored values instead of keeping a world
			// position. A null parent leaves the object at the root, as Canvas relies on.
			rt.SetParent(parent, false);
			rt.anchoredPosition = new Vector2(x, y);
			rt.sizeDelta = new Vector2(w, h);
			return go;
		}

		public static Image Img(string name, Transform parent, float x, float y, float w, float h, Sprite sprite = null) {
			Image img = Obj(name, parent, x, y, w, h).AddComponent<Image>();
			img.sprite = sprite;
			return img;
		}

		// Labels do not catch the pointer.
		public static Text Txt(string name, Transform parent, float x, float y, string text = "") {
			Text txt = Obj(name, parent, x, y).AddComponent<Text>();
			txt.text = text;
			txt.raycastTarget = false;
			return txt;
		}

		public static Sprite Sprite(string name, float w = 100, float h = 100) {
			return UnityEngine.Sprite.Create(name, w, h);
		}

		/// <summary>
		/// Sets only the BaseTween fields every tween shares. The caller fills in the type-specific
		/// ones on the returned tween, as Scale and Fade do.
		/// </summary>
		public static T Tween<T>(GameObject go, string id, float duration, float delay = 0, bool loop = false) where T : BaseTween {
			T tween = go.AddComponent<T>();
			tween.m_id = id;
			tween.m_duration = duration;
			tween.m_delay = delay;
			tween.m_loop = loop;
			return tween;
		}

		public static TweenScale Scale(GameObject go, string id, float duration, Vector2 from, Vector2 to, bool loop = false) {
			TweenScale t = Tween<TweenScale>(go, id, duration, 0, loop);
			t.m_from = from;
			t.m_to = to;
			return t;
		}

		/// <summary>
		/// Fade always passes zero delay and no loop.
		/// </summary>
		public static TweenFade Fade(GameObject go, string id, float duration, float from, float to) {
			TweenFade t = Tween<TweenFade>(go, id, duration);
			t.m_from = from;
			t.m_to = to;
			return t;
		}

		public static RectTransform Canvas(float w, float h) {
			return (RectTransform)Obj("Canvas", null, 0, 0, w, h).transform;
		}

		/// <summary>
		/// Each call adds a new SceneStarter whose list holds the given controllers in argument
		/// order.
		/// </summary>
		public static SceneStarter Starter(GameObject canvas, params MonoBehaviour[] controllers) {
			SceneStarter starter = canvas.AddComponent<SceneStarter>();
			starter.m_controllers.AddRange(controllers);
			return starter;
		}
	}
}
