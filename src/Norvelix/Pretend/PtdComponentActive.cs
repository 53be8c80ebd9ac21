/*
 * Base pretend component: an active flag that turns on or off when a received event matches one of
 * its receivers, and a way to send events through the controller it was inited with.
 */
using System;
using UnityEngine;
using Norvelix.Core;

namespace Norvelix.Pretend {
	public class PtdComponentActive : MonoBehaviour {
		[Serializable]
		public class CloneableEv : BaseReceiverEv {}

		public bool m_activeOnStart = true;
		public BaseReceiverEv[] m_onActivateEvs = new BaseReceiverEv[0];
		public BaseReceiverEv[] m_onDeactivateEvs = new BaseReceiverEv[0];

		private IGameController m_gameController;

		public bool IsActive { get; private set; }
		public PtdObject Owner { get; internal set; }

		/// <summary>
		/// Must run before BroadcastEvent, which uses the stored controller.
		/// </summary>
		public virtual void InitComponent(ISceneStarter sceneStarter, IGameController gameController) {
			m_gameController = gameController;
			IsActive = m_activeOnStart;
		}

		public virtual void OnStartGame() {}

		/// <summary>
		/// Activate receivers are checked first, so an event matching both lists turns the
		/// component on. The method returns true whenever a list matched, even if the flag was
		/// already set.
		/// </summary>
		public virtual bool OnReceiveEvent(BaseSenderEv ev, EventScope scope) {
			for (int i = 0; i < m_onActivateEvs.Length; i++) {
				if (m_onActivateEvs[i].Matches(ev, scope)) {
					IsActive = true;
					return true;
				}
			}
			for (int i = 0; i < m_onDeactivateEvs.Length; i++) {
				if (m_onDeactivateEvs[i].Matches(ev, scope)) {
					IsActive = false;
					return true;
				}
			}
			return false;
		}

		public void BroadcastEvent(BaseSenderEv ev) {
			m_gameController.BroadcastEvent(ev);
		}
	}
}
