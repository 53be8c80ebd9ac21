/*
 * Lerps the z angle plainly, not by the shortest way, so going from 0 to 350 turns 350 degrees
 * rather than -10.
 */
using UnityEngine;

namespace Norvelix.Tween {
	// Turns its object about z.
	public class TweenRotation : BaseTween {
		public float m_from;
		public float m_to;

		private RectTransform m_rect;

		public override void Setup() {
			m_rect = GetComponent<RectTransform>();
		}

		protected override void Apply(float progress) {
			m_rect.SetRotation(Mathf.Lerp(m_from, m_to, progress));
		}
	}
}
