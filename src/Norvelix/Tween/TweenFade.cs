using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.Tween {
	// Fades the Graphic (Image or Text) on its object.
	public class TweenFade : BaseTween {
		public float m_from;
		public float m_to = 1f;

		private Graphic m_graphic;

		public override void Setup() {
			m_graphic = GetComponent<Graphic>();
		}

		protected override void Apply(float progress) {
			Color color = m_graphic.color;
			color.a = Mathf.Lerp(m_from, m_to, progress);
			m_graphic.color = color;
		}
	}
}
