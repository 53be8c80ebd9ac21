/*
 * A scrollable strip of sprite items. Init creates one image per sprite by reusing or cloning
 * m_reference and spaces them along X. It then wires the owner's gestures: taps select the nearest
 * item and broadcast an indexed event, and drags go to a CScrollable that UpdateComponent advances
 * each frame.
 */
using UnityEngine;
using Norvelix.Core;
using Norvelix.Pretend;
using Norvelix.UI;

namespace Norvelix.Pretend
{
	[RequireComponent(typeof(RectTransform))]
	public class PtdSideSelection : PtdComponentActive, IUpdateableComponent
	{
		public SwipeAxis m_axis;
		public Vector2 m_limit;
		public UnityEngine.UI.Image m_reference;
		public Sprite[] m_sprites;

		public bool m_hasSelectedEv;
		[ConditionalHide("m_hasSelectedEv", true)]
		public BaseSenderEv m_onSelectedEv;

		private RectTransform m_selectionArea;
		private RectTransform[] m_items;
		private CScrollable m_scrollable;

		public override void InitComponent(ISceneStarter sceneStarter, IGameController gameController)
		{
			base.InitComponent (sceneStarter, gameController);

			m_selectionArea = gameObject.GetComponent<RectTransform> ();

			// The scale of the root RectTransform is handed to CScrollable along with the area,
			// axis and limit.
			Vector2 rootScale = Owner.RootTransform.root.GetComponent<RectTransform> ().Scale ();
			m_scrollable = new CScrollable (m_selectionArea, m_axis, m_limit, rootScale);

			Owner.InitGestureHandler ();

			Owner.Gestures.SetTappable ();
			Owner.Gestures.OnTapListeners += OnTap;

			Owner.Gestures.SetDraggable ();
			Owner.Gestures.OnStartSwipeListeners += OnBeginScroll;
			Owner.Gestures.OnSwipingListeners += OnScroll;
			Owner.Gestures.OnEndSwipeListeners += OnEndScroll;

			m_items = new RectTransform[m_sprites.Length];

			float curPos = 0;
			for (int i = 0; i < m_sprites.Length; i++) {
				UnityEngine.UI.Image image = null;
				// The first sprite uses the reference image itself; the rest are clones parented
				// to the selection area.
				if (i == 0) {
					image = m_reference;
				} else {
					GameObject GO = GameObject.Instantiate (m_reference.gameObject);
					GO.name = m_reference.name + i;
					GO.transform.SetParent (m_selectionArea, false);
					image = GO.GetComponent<UnityEngine.UI.Image> ();
				}
				// Item images stop catching pointer raycasts, so they do not block the area's own
				// input.
				image.raycastTarget = false;
				image.sprite = m_sprites [i];
				image.SetMaxSize (90);
				m_items [i] = image.rectTransform;

				// Items sit at X 50, 150, 250, and so on, 100 units apart; X is used whatever
				// m_axis is set to.
				if (i == 0) {
					curPos = 50;
				} else {
					curPos += 100;
				}

				m_items [i].SetX (curPos);
			}
		}

        public void UpdateComponent(float dt)
		{
			m_scrollable.UpdateScroll (dt);
		}

        public void OnTap(Vector2 pos)
        {
			// Without items there is nothing to pick, and indexing m_items[0] below would fail.
			if (m_items.Length == 0) {
				return;
			}

			Vector2 localPoint = Vector2.zero;	
			// The screen point is converted into the selection area's local space; a null camera
			// is what Unity expects for an overlay canvas.
			RectTransformUtility.ScreenPointToLocalPointInRectangle (m_selectionArea, pos, null, out localPoint);

			int closestIdx = 0;
			float closestDist = Vector2.Distance (localPoint, m_items [closestIdx].Pos ());

			for (int i = 0; i < m_items.Length; i++) {
				float dist = Vector2.Distance (localPoint, m_items [i].localPosition);

				// The comparison is strict, so on a tie the lower index wins.
				if (dist < closestDist) {
					closestDist = dist;
					closestIdx = i;
				}
			}

			if (m_hasSelectedEv) {
				BaseSenderEv onSelectedEv = new BaseSenderEv (m_onSelectedEv);
				// The suffix is 1-based: if the nearest item is the third, "3" is appended to the
				// configured event id.
				onSelectedEv.m_eventId += (closestIdx + 1).ToString ();
				BroadcastEvent (onSelectedEv);
			}
        }

        /// <summary>
        /// The three swipe handlers only forward begin, delta and end to the scrollable.
        /// </summary>
        public void OnBeginScroll(SwipeEventData ev)
		{
			m_scrollable.OnBeginScroll ();
		}

        public void OnScroll(SwipeEventData ev)
		{
			m_scrollable.OnScroll (ev.Delta);
		}

        public void OnEndScroll(SwipeEventData ev)
		{
			m_scrollable.OnEndScroll ();
		}
    }
}
