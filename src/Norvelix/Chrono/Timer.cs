namespace Norvelix.Chrono {
	// Counts down seconds.
	public class Timer {
		private float m_timeLeft;

		public Timer(float seconds) {
			m_timeLeft = seconds;
		}

		// True while time is left.
		public bool UpdateTimer(float dt) {
			m_timeLeft -= dt;
			return m_timeLeft > 0f;
		}
	}
}
