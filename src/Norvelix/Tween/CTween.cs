using UnityEngine;

namespace Norvelix.Tween {
	// A tween made in code: waits its delay, then applies the eased progress until its duration has passed.
	public abstract class CTween : ITween {
		private TimeData m_time;
		private Easing m_easing;
		private float m_elapsed;

		public string Id { get; private set; }

		protected CTween(string id, TimeData time, Easing easing) {
			Id = id;
			m_time = time;
			m_easing = easing;
		}

		public ITween Start() {
			m_elapsed = 0f;
			Begin();
			return this;
		}

		public bool UpdateTween(float dt) {
			m_elapsed += dt;
			if (m_elapsed < m_time.m_delay) {
				return true;
			}
			float t = Mathf.Clamp01((m_elapsed - m_time.m_delay) / m_time.m_duration);
			Apply(CEasing.Ease(m_easing, t));
			return t < 1f;
		}

		protected abstract void Begin();
		protected abstract void Apply(float progress);
	}

	// Moves a RectTransform's anchored position from where it is at Start() to `to`.
	public class CTweenMove : CTween {
		private RectTransform m_rect;
		private Vector2 m_from;
		private Vector2 m_to;

		public CTweenMove(string id, GameObject go, Vector2 to, float duration, Easing easing, TargetType target)
			: base(id, new TimeData(duration), easing) {
			m_rect = go.GetComponent<RectTransform>();
			m_to = to;
		}

		public CTweenMove(GameObject go, Vector2 to, float duration, Easing easing, TargetType target)
			: this(null, go, to, duration, easing, target) {
		}

		protected override void Begin() {
			m_from = m_rect.anchoredPosition;
		}

		protected override void Apply(float progress) {
			m_rect.anchoredPosition = Vector2.Lerp(m_from, m_to, progress);
		}
	}

	// Counts the Text on an object from one number to another.
	public class CTweenNumber : CTween {
		private UnityEngine.UI.Text m_text;
		private NumberData m_data;

		public CTweenNumber(GameObject go, NumberData data) : base(null, data.m_time, data.m_easing) {
			m_text = go.GetComponent<UnityEngine.UI.Text>();
			m_data = data;
		}

		protected override void Begin() {
			Apply(0f);
		}

		protected override void Apply(float progress) {
			m_text.text = Mathf.RoundToInt(Mathf.Lerp(m_data.m_from, m_data.m_to, progress)).ToString();
		}
	}
}
