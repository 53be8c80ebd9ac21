/*
 * Builds a fixed pool of body-soap pieces from one template and drives them from three events
 * while the component is active. A wash event shows the next piece, in round-robin order, at the
 * sponge position. Start and stop events set and clear a cleaning flag. Each frame every piece is
 * updated, but only while that flag is set, so the pieces advance only between a start event and a
 * stop event.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvelix.Core;
using Norvelix.Pretend;

namespace Dravatia.BabyCareDay{

	public class BathBodySoapController : PtdComponentActive, IUpdateableComponent
	{
		public GameObject m_template;
		public RectTransform m_spongeSoapPlace;
		public BaseReceiverEv m_onWashBody;
		public BaseReceiverEv m_onStartCleanBody;
		public BaseReceiverEv m_onStopCleanBody;
		public int m_total;

		private RectTransform m_rectTransform;
		private List<BathBodySoap> m_bodySoap = new List<BathBodySoap>();
		private int indexSelected;

		private bool m_isCleaning;

		public override void InitComponent(ISceneStarter sceneStarter, IGameController gameController)
        {
            base.InitComponent(sceneStarter, gameController);

			// The template itself becomes piece 0 and the rest are clones, so m_total pieces exist
			// in all, each parented here and given this controller.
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
				clone.name = "bdsoap" + i.ToString();
				clone.transform.SetParent(transform, false);

				BathBodySoap soap = clone.GetComponent<BathBodySoap>();
				soap.InitBodySoap(this);
				m_bodySoap.Add(soap);
			}

			m_rectTransform = GetComponent<RectTransform>();

			indexSelected = 0;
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
				if (m_onWashBody.Matches(ev, scope))
				{
					// The wash event counts as handled only when a valid index comes back;
					// otherwise the start and stop checks below still run.
					int index = GetBodySoapIndex();
					if (index >= 0)
					{
						m_bodySoap[index].Show(m_spongeSoapPlace);
						return true;
					}
				}

				if (m_onStartCleanBody.Matches(ev, scope))
				{
					m_isCleaning = true;
					return true;
				}

				if (m_onStopCleanBody.Matches(ev, scope))
				{
					m_isCleaning = false;
					return true;
				}
			}

			return false;
		}

		public void UpdateComponent(float dt)
		{
			if (IsActive)
			{
				if (m_isCleaning)
				{
					for (int i = 0; i < m_total; i++)
					{
						m_bodySoap[i].UpdateBodySoap(dt);
					}
				}
			}
		}

		/// <summary>
		/// The index advances before it is returned, so with m_total 3 successive calls give 1, 2,
		/// 0, 1. Piece 0 is first used on the third wash.
		/// </summary>
		private int GetBodySoapIndex()
		{
			indexSelected += 1;
			if (indexSelected == m_total)
			{
				indexSelected = 0;
			}
			return indexSelected;
		}
	}
}
