/*
 * Easing curves on progress t from 0 to 1; unknown values are linear.
 */
using UnityEngine;

namespace Norvelix.Tween {
	public enum Easing { Linear, OutQuad, OutQuart }

	public enum TargetType { RectTransform }

	public static class CEasing {
		public static float Ease(Easing easing, float t) {
			switch (easing) {
				// At t 0.5, OutQuad gives 0.75 and OutQuart gives 0.9375.
				case Easing.OutQuad: return 1f - (1f - t) * (1f - t);
				case Easing.OutQuart: return 1f - Mathf.Pow(1f - t, 4f);
				default: return t;
			}
		}
	}
}
