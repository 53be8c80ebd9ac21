using UnityEngine;

namespace Norvelix {
	public static class Util {
		// A screen narrower than the canvas's design shape gives the canvas the screen's shape (same height).
		public static void ResizeCanvasOnWeirdSizing(GameObject canvas) {
			RectTransform rect = canvas.GetComponent<RectTransform>();
			Vector2 size = rect.sizeDelta;
			float screenAspect = (float)Screen.width / Screen.height;
			if (screenAspect < size.x / size.y) {
				rect.sizeDelta = new Vector2(size.y * screenAspect, size.y);
			}
		}
	}
}
