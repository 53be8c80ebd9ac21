/*
 * Holds one System.Random shared by every caller, such as list shuffles, and a rounding wrapper.
 */
using UnityEngine;

namespace Norvelix {
	public static class MathExtensions {
		private static readonly System.Random s_random = new System.Random();

		public static System.Random GetRandom() {
			return s_random;
		}

		public static float Round(float value) {
			return Mathf.Round(value);
		}
	}
}
