/*
 * Each frame, compares the root canvas size per axis with the size last seen. On a change, it
 * recomputes that axis's limits from the reference's size and position, and for the horizontal
 * axis it snaps this rect's X to the lower limit.
 */
using UnityEngine;
using Norvelix;

namespace Dravatia.BabyCareDay
{
	public class ShopScreenAutoScroll : MonoBehaviour
	{
		public RectTransform m_reference;

		private RectTransform m_rectTransform;
		private RectTransform m_rootTransform;
		/// <summary>
		/// Each limit holds half the size difference minus the reference position, then half plus
		/// it: with a reference width of 1600, a root of 1200 and pos 50, the limit is (150, 250)
		/// and X is set to 150.
		/// </summary>
		private Vector2[] m_limits = new Vector2[2];
		/// <summary>
		/// Starting at zero makes the first frame with a non-zero root size compute the limits.
		/// </summary>
		private Vector2 m_rootSize = Vector2.zero;

		private Vector2 m_delta;

		private const float m_inertiaRate = .5f;

		private void Start()
		{
			m_rectTransform = GetComponent<RectTransform> ();
			m_rootTransform = m_rectTransform.root.GetComponent<RectTransform> ();
		}

		private void Update()
		{
			for (int i = 0; i < 2; i++) {
				Vector2 rootSize = m_rootTransform.Size ();
				if (!Mathf.Approximately (m_rootSize [i], rootSize [i])) {
					m_rootSize [i] = rootSize [i];
					float prange = Mathf.Abs (m_reference.Size () [i] - m_rootSize [i]) / 2;
					Vector2 pos = m_reference.Pos ();
					m_limits [i] = new Vector2 (prange - pos [i], prange + pos [i]);
					if (i == 0) {
						m_rectTransform.SetX (m_limits [i].x);
					}
				}
			}
		}
	}
}
