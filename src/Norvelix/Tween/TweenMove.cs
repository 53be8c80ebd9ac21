using UnityEngine;

namespace Norvelix.Tween {
	// Moves its object by m_offset from where it is when played.
	public class TweenMove : BaseTween {
		public Vector2 m_offset;

		private RectTransform m_rect;
		private Vector2 m_start;

		public override void Setup() {
			m_rect = GetComponent<RectTransform>();
		}

		public override void Play() {
			base.Play();
			m_start = m_rect.anchoredPosition;
		}

		protected override void Apply(float progress) {
			m_rect.anchoredPosition = m_start + m_offset * progress;
		}
	}
}
