/*
 * Turns a tap anywhere on this area into a move request to the controller, left or right according
 * to m_isRight set on the object. InitTapArea must run first, because it creates the gesture
 * handler and stores the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvelix;
using Norvelix.UI;

namespace Dravatia.BabyCareDay.BirdMiniGame{
	[RequireComponent(typeof(RectTransform))]
	public class BirdTap : MonoBehaviour
	{
		public bool m_isRight;
		private BirdGameController m_controller;
		private CGestureHandler m_tapHandler;

		public void InitTapArea(BirdGameController controller)
		{
			m_tapHandler = new CGestureHandler(gameObject);
		 	m_tapHandler.SetTappable();
            m_tapHandler.OnTapListeners += OnTap;
            m_controller = controller;
		}

		private void OnTap(Vector2 pos)
		{
			m_controller.OnTap(m_isRight);
		}
	}
}
