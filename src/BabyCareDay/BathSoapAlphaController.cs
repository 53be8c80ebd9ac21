/*
 * Keeps the alpha of the Image on this object within 0 to 1 at two moments. A soap-start event
 * raises a negative alpha to 0, and a drag event lowers an alpha above 1 to 1. Both events count
 * as handled whether or not the alpha changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvelix;
using Norvelix.Core;
using Norvelix.Pretend;

namespace Dravatia.BabyCareDay{
	public class BathSoapAlphaController : PtdComponentActive
	{
		public BaseReceiverEv m_onSoapStart;
		public BaseReceiverEv m_onDrag;

		private Image m_image;

		public override void InitComponent(ISceneStarter sceneStarter, IGameController gameController)
        {
            base.InitComponent(sceneStarter, gameController);

			// The Image must be on this same object; both event branches read it.
			m_image = GetComponent<Image>();
        }

        public override void OnStartGame()
        {
            base.OnStartGame();
        }

        public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope)
        {
            base.OnReceiveEvent(ev, scope);

			if (IsActive)
			{
				if (m_onSoapStart.Matches(ev, scope))
				{
					if (m_image.Alpha() < 0)
					{
						m_image.SetAlpha(0);
					}
					return true;
				}

				if (m_onDrag.Matches(ev, scope))
				{
					if (m_image.Alpha() > 1)
					{
						m_image.SetAlpha(1);
					}
					return true;
				}
			}

			return false;
		}
	}
}
