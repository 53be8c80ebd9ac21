/*
 * Timing and counting settings for code tweens: a duration after a delay, and a from-to number
 * with its easing.
 */
namespace Norvelix.Tween {
	public class TimeData {
		public float m_duration;
		public float m_delay;

		/// <summary>
		/// The delay defaults to 0, so the tween applies from its first update.
		/// </summary>
		public TimeData(float duration, float delay = 0f) {
			m_duration = duration;
			m_delay = delay;
		}
	}

	public class NumberData {
		public float m_from;
		public float m_to;
		public Easing m_easing;
		public TimeData m_time;

		public NumberData(float from, float to, Easing easing, TimeData time) {
			m_from = from;
			m_to = to;
			m_easing = easing;
			m_time = time;
		}
	}
}
