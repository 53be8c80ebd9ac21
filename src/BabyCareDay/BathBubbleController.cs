/*
 * Keeps a fixed pool of bubbles cloned from one template, all bound to the same area. Each show
 * event activates the first hidden bubble. Every bubble is stepped each frame while the component
 * is active. Bubbles hide themselves when they finish rising, which returns them to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvelix.Pretend;
using Norvelix.Core;

namespace Dravatia.BabyCareDay{

	public class BathBubbleController : PtdComponentActive, IUpdateableComponent
	{
		public GameObject m_template;
		public RectTransform m_area;
		public BaseReceiverEv m_onShowBubble;
		public int m_total;

		private List<BathBubble> m_bubbles = new List<BathBubble>();

		public override void InitComponent(ISceneStarter sceneStarter, IGameController gameController)
        {
            base.InitComponent(sceneStarter, gameController);

			for (int i = 0; i < m_total; i++)
			{
				GameObject clone = null;
				if (i == 0)
				{
					clone = m_template;
				}
				else
				{
					clone = GameObject.Instantiate(m_template);
				}
				clone.name = "bubble" + i.ToString();
				clone.transform.SetParent(transform, false);

				BathBubble bubble = clone.GetComponent<BathBubble>();
				bubble.InitBubble(m_area);
				m_bubbles.Add(bubble);
			}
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
				if (m_onShowBubble.Matches(ev, scope))
				{
					int index = GetBubbleIndex();
					// When every bubble is already visible the index is -1, so nothing is shown
					// and the event is reported as not handled.
					if (index >= 0)
					{
						m_bubbles[index].gameObject.SetActive(true);
						return true;
					}
				}
			}

			return false;
		}

        public void UpdateComponent(float dt)
		{
			if (IsActive)
			{
				// Hidden bubbles return at once from UpdateBubble, so stepping the whole pool is
				// enough.
				for (int i = 0; i < m_total; i++)
				{
					m_bubbles[i].UpdateBubble(dt);
				}
			}
		}

		private int GetBubbleIndex()
		{
			for (int i = 0; i < m_total; i++)
			{
				if (!m_bubbles[i].IsActive())
				{
					return i;
				}
			}
			return -1;
		}
	}
}
