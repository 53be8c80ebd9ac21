/*
 * A countdown that starts on one event and stops on another. The start event creates a Timer from
 * countdown, and the stop event discards it. Each update ticks the timer, and when UpdateTimer
 * returns false, the timer is dropped and m_onTimerDoneEv is broadcast.
 */
using UnityEngine;
using Norvelix.Chrono;
using Norvelix.Pretend;

namespace Dravatia.BabyCareDay
{
	public class ShopTimerEndGame : PtdComponentActive, IUpdateableComponent
	{
		[System.Serializable]
		public class TimerStartEv : BaseReceiverEv
		{
			public TimerDoneEv m_onTimerDoneEv;
			public int countdown;

			/// <summary>
			/// Runtime state is kept on the serialized event object and hidden from the inspector.
			/// </summary>
			[HideInInspector]
			public Timer m_timer;
		}

		[System.Serializable]
		public class TimerDoneEv : BaseSenderEv
		{
			public TimerDoneEv(BaseSenderEv other) : base (other){}
		}

		public TimerStartEv m_timerStartEv;
		public BaseReceiverEv m_timerStopEv;

		public override void InitComponent(Norvelix.Core.ISceneStarter sceneStarter, IGameController gameController)
		{
			base.InitComponent (sceneStarter, gameController);
		} 

		public override void OnStartGame ()
		{
			base.OnStartGame ();
		}

		public override bool OnReceiveEvent (BaseSenderEv ev, EventScope scope)
		{
			base.OnReceiveEvent (ev, scope);

			if (IsActive) {
				if (m_timerStartEv.Matches (ev, scope)) {
					// A new start replaces any running timer, so the countdown restarts.
					m_timerStartEv.m_timer = new Timer (m_timerStartEv.countdown);
					return true;
				}

				if (m_timerStopEv.Matches (ev, scope)) {
					m_timerStartEv.m_timer = null;
					return true;
				}
			}

			return false;
		}

		public void UpdateComponent (float dt)
		{
			// The timer is nulled before broadcasting, so the done event fires once per start.
			if (m_timerStartEv.m_timer != null && !m_timerStartEv.m_timer.UpdateTimer (dt)) {
				m_timerStartEv.m_timer = null;
				BroadcastEvent (m_timerStartEv.m_onTimerDoneEv);
			}
		}
    }
}
