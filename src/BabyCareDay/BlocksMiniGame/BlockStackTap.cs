/*
 * Turns a tap on this object's area into a call to the controller's OnTap, ignoring the tap
 * position.
 */
using UnityEngine;
using Norvelix.UI;

namespace Dravatia.BabyCareDay.BlocksMiniGame {
	[RequireComponent(typeof(RectTransform))]
	public class BlockStackTap : MonoBehaviour {
		
		private BlockStackGameController	m_controller;
		private CGestureHandler				m_tapHandler;

		public void InitTapArea(BlockStackGameController controller) {
			m_tapHandler = new CGestureHandler(gameObject);
			m_tapHandler.SetTappable();
			m_tapHandler.OnTapListeners += OnTap;

			m_controller = controller;
		}

		private void OnTap(Vector2 pos) {
			m_controller.OnTap();
		}
	}

}
