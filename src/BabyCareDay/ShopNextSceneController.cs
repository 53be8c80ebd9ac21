/*
 * Records whether an item was dropped. On the check event it broadcasts the stay-scene event if an
 * item was dropped, and the change-scene event otherwise.
 */
using UnityEngine;
using Norvelix.Pretend;

namespace Dravatia.BabyCareDay
{
	public class ShopNextSceneController : PtdComponentActive
	{
		public BaseReceiverEv m_onDroppedItemEv;
		public BaseReceiverEv m_onCheckNextSceneEv;

		public BaseSenderEv m_onChangeSceneEv;
		public BaseSenderEv m_onStaySceneEv;

		/// <summary>
		/// This starts false and is only ever set to true here.
		/// </summary>
		private bool m_isAnyItemOnCart;

		public override void InitComponent (Norvelix.Core.ISceneStarter sceneStarter, IGameController gameController)
		{
			base.InitComponent (sceneStarter, gameController);
		} 

		public override void OnStartGame ()
		{
			base.OnStartGame ();
		}

		public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope)
		{
			base.OnReceiveEvent(ev, scope);

			if (IsActive) {
				if (m_onDroppedItemEv.Matches (ev, scope)) {
					m_isAnyItemOnCart = true;
					return true;
				}

				if (m_onCheckNextSceneEv.Matches (ev, scope)) {
					if (m_isAnyItemOnCart) {
						BroadcastEvent (m_onStaySceneEv);
					} else {
						BroadcastEvent (m_onChangeSceneEv);
					}
					return true;
				}
			}

			return false;
		}
    }
}
