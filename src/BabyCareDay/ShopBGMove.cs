/*
 * Slides this RectTransform along X at m_speed per second until X reaches a target equal to the
 * target rect's width minus this rect's width, then broadcasts a done event. A move starts either
 * at init, when m_moveOnStart is set, or when a matching receiver event arrives. The target can
 * only be reached by X decreasing, so a negative speed moves toward it. m_isStartMove decides
 * which done event is sent: the fixed "ev_move_done" for the start move, or the configured
 * m_onMoveDone of the event that triggered the move.
 */
using UnityEngine;
using Norvelix;
using Norvelix.Pretend;
using Norvelix.Tween;
using Norvelix.Chrono;

namespace Dravatia.BabyCareDay
{
	public class ShopBGMove : PtdComponentActive, IUpdateableComponent
	{
		[System.Serializable]
		public class MoveToAnchoredTargetEv : BaseReceiverEv
		{
			public MoveToAnchoredTargetSenderEv m_onMoveDone;
		}

		[System.Serializable]
		public class MoveToAnchoredTargetSenderEv : BaseSenderEv
		{
			public MoveToAnchoredTargetSenderEv(BaseSenderEv other) : base (other){}
		}

		public MoveToAnchoredTargetEv[] m_moveToAnchoredTargetEvs;
		public RectTransform m_targetRect;
		public bool m_moveOnStart;
		public float m_speed;

		private RectTransform m_rectTransform;
		private float m_canvasWidth;
		private float m_targetMove;
		private bool m_decidedCanvasSize;
		private int m_selectedEvent;
		private bool m_isStartMove;

		public override void InitComponent(Norvelix.Core.ISceneStarter sceneStarter, IGameController gameController)
		{
			base.InitComponent (sceneStarter, gameController);
			m_rectTransform = GetComponent<RectTransform> ();
			// -1 in m_selectedEvent means no move is pending; with m_moveOnStart, slot 0 is
			// selected so the first update already starts moving.
			m_canvasWidth = -1;
			m_selectedEvent = -1;
			if (m_moveOnStart) {
				m_selectedEvent = 0;}
			m_isStartMove = m_moveOnStart;
			m_decidedCanvasSize = false;
		}

		public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope)
		{
			base.OnReceiveEvent(ev, scope);

			if (IsActive) {
				for (int i = 0; i < m_moveToAnchoredTargetEvs.Length; i++) {
					if (m_moveToAnchoredTargetEvs [i].Matches (ev, scope)) {
						m_selectedEvent = i;
						// A triggered move clears the start flag, so when it finishes it
						// broadcasts slot i's configured event instead of the fixed one.
						m_isStartMove = false;
						return true;
					}
				}
			}
				
			return false;
		}

        public void UpdateComponent(float dt)
		{
			if(m_selectedEvent > -1 && IsActive){
				// Both widths are measured once, on the first moving frame, and every later move
				// reuses them.
				if (!m_decidedCanvasSize) {
					m_canvasWidth = m_targetRect.Width ();
					m_targetMove = -m_rectTransform.Width () + m_canvasWidth;
					m_decidedCanvasSize = true;
				}
				float distX = m_speed * dt;
				m_rectTransform.SetX (m_rectTransform.X () + distX);
				// Overshoot is pulled back onto the target: with target -200, X -195, speed -300
				// and dt 0.033, the step gives -204.9, and overX 4.9 moves it back to -200.
				if (m_rectTransform.X() < m_targetMove) {
					float overX = m_targetMove - m_rectTransform.X();
					m_rectTransform.SetX (m_rectTransform.X () + overX);
				}

				if (m_rectTransform.X () <= m_targetMove) {
					GenerateMoveDoneEvent ();
					// This is cleared only after GenerateMoveDoneEvent, which still reads
					// m_selectedEvent to find the configured event.
					m_selectedEvent = -1;
				}
			}
		}

		private void GenerateMoveDoneEvent()
		{
			if (m_isStartMove) {
				var moveDoneEv = new BaseSenderEv ("ev_move_done");
				moveDoneEv.m_senderId = gameObject.name;
				BroadcastEvent (moveDoneEv);
			} else {
				var moveDoneEv = new BaseSenderEv (m_moveToAnchoredTargetEvs [m_selectedEvent].m_onMoveDone);
				moveDoneEv.m_senderId = m_moveToAnchoredTargetEvs [m_selectedEvent].m_onMoveDone.m_senderId;
				BroadcastEvent (moveDoneEv);
			}

		}
    }
}
