/*
 * Makes a UI image draggable through its own gesture handler. On drag start the image moves to the
 * last sibling, and while dragging it follows each swipe delta through SetScaledPos.
 */
using UnityEngine;

namespace Norvelix.UI
{
	[RequireComponent(typeof(UnityEngine.UI.Image))]
	public class UIFoodDraggable : MonoBehaviour
	{
		private CGestureHandler m_gestureHandler;
		private RectTransform m_rectTransform;

		private void Awake()
		{
			m_gestureHandler = new CGestureHandler (this.gameObject);
			m_gestureHandler.SetDraggable ();
			m_gestureHandler.OnStartSwipeListeners += OnStartDrag;
			m_gestureHandler.OnSwipingListeners += OnDrag;

			m_rectTransform = GetComponent<RectTransform> ();
		}

		private void OnStartDrag(SwipeEventData swipeEventData)
		{
			// In Unity UI the last sibling is drawn on top, so the dragged item renders above the
			// others.
			m_rectTransform.SetAsLastSibling();
		}

		private void OnDrag(SwipeEventData swipeEventData)
		{
			m_rectTransform.SetScaledPos (swipeEventData.Delta);
		}
	}
}
