/*
 * Scales its object's x and y from m_from to m_to as the tween runs; z stays as it was.
 */
using UnityEngine;

namespace Norvelix.Tween {
	public class TweenScale : BaseTween {
		public Vector2 m_from = Vector2.one;
		public Vector2 m_to = Vector2.one;

		private RectTransform m_rect;

		public override void Setup() {
			m_rect = GetComponent<RectTransform>();
		}

		protected override void Apply(float progress) {
			m_rect.SetScale(Vector2.Lerp(m_from, m_to, progress));
		}
	}
}
