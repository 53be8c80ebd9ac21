/*
 * While dragging, screen deltas move the area directly, and each update turns the distance moved
 * into a speed. After release that speed keeps moving the area and decays each frame until it is
 * slow or the area hits a limit. The caller drives the order: begin, scroll on each drag event,
 * end, and UpdateScroll every frame.
 */
using UnityEngine;

namespace Norvelix.UI {
	// Scrolls an area along one axis between limits (min, max); after release it glides to a stop.
	public class CScrollable {
		/// <summary>
		/// The share of speed left after one second: after 0.5 s, 0.05^0.5 ≈ 0.22 of it remains.
		/// </summary>
		private const float m_keptPerSecond = 0.05f;
		private const float m_minSpeed = 5f;

		private RectTransform m_area;
		private int m_axis;
		private Vector2 m_limit;
		private float m_scale;
		private bool m_dragging;
		private float m_moved;
		private float m_speed;

		public CScrollable(RectTransform area, SwipeAxis axis, Vector2 limit, Vector2 rootScale) {
			m_area = area;
			m_axis = (int)axis;
			m_limit = limit;
			// Screen deltas are divided by the root scale on this axis to get local units.
			m_scale = rootScale[m_axis];
		}

		public void OnBeginScroll() {
			m_dragging = true;
			m_moved = 0;
			m_speed = 0;
		}

		public void OnScroll(Vector2 delta) {
			m_moved += Move(delta[m_axis] / m_scale);
		}

		public void OnEndScroll() {
			m_dragging = false;
		}

		public void UpdateScroll(float dt) {
			if (m_dragging) {
				if (dt > 0) {
					// Speed is the distance moved since the last update over dt: 12 units in 0.016
					// s gives 750 per second.
					m_speed = m_moved / dt;
					m_moved = 0;
				}
				return;
			}
			// The glide stops below 5 units per second, or when clamping lets it move nothing at a
			// limit.
			if (Mathf.Abs(m_speed) < m_minSpeed || Move(m_speed * dt) == 0) {
				m_speed = 0;
				return;
			}
			m_speed *= Mathf.Pow(m_keptPerSecond, dt);
		}

		private float Move(float distance) {
			Vector2 pos = m_area.anchoredPosition;
			float from = pos[m_axis];
			pos[m_axis] = Mathf.Clamp(from + distance, m_limit.x, m_limit.y);
			m_area.anchoredPosition = pos;
			// Returns the distance actually moved after clamping, which is 0 at a limit.
			return pos[m_axis] - from;
		}
	}
}
