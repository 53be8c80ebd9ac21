using UnityEngine;

namespace Norvelix.Tween {
	// A tween component set up in the scene; the scripts play it by its id (through CTweenChainer) or directly.
	public abstract class BaseTween : MonoBehaviour, ITween {
		public string m_id;
		public float m_duration = 1f;
		public float m_delay;
		public Easing m_easing;
		public bool m_loop;

		private float m_elapsed;
		private bool m_playing;

		public string Id {
			get { return m_id; }
		}

		// Finds what the tween changes.
		public abstract void Setup();

		public virtual void Play() {
			m_elapsed = 0f;
			m_playing = true;
		}

		public void Stop() {
			m_playing = false;
		}

		// Explicit, so that the engine does not take it for Unity's Start message.
		ITween ITween.Start() {
			Setup();
			Play();
			return this;
		}

		// True while playing; waits m_delay first; a loop never ends.
		public bool UpdateTween(float dt) {
			if (!m_playing) {
				return false;
			}
			m_elapsed += dt;
			if (m_elapsed < m_delay) {
				return true;
			}
			float t = (m_elapsed - m_delay) / m_duration;
			if (m_loop) {
				t %= 1f;
			} else if (t >= 1f) {
				t = 1f;
				m_playing = false;
			}
			Apply(CEasing.Ease(m_easing, t));
			return m_playing;
		}

		protected abstract void Apply(float progress);
	}
}
