using UnityEngine;

namespace Norvelix.Generic {
	// Goes from one point to another in a time; the step that reaches `to` still counts as lerping.
	public class CLerp {
		private Vector2 m_from;
		private Vector2 m_to;
		private float m_duration;
		private float m_elapsed;

		public CLerp(Vector2 from, Vector2 to, float duration = 0.2f) {
			m_from = from;
			m_to = to;
			m_duration = duration;
		}

		public bool IsLerping(float dt, out Vector2 pos) {
			pos = m_to;
			if (m_elapsed >= m_duration) {
				return false;
			}
			m_elapsed += dt;
			if (m_elapsed < m_duration) {
				pos = Vector2.Lerp(m_from, m_to, m_elapsed / m_duration);
			}
			return true;
		}
	}
}
