/*
 * Builds a pool of m_total confetti pieces from one template, gives each a random sprite, and
 * animates them between a start event and a stop event. Pieces are created and hidden at init. The
 * start event shows them and enables per-frame updates, and the stop event resets and hides them
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix.Pretend;
using Norvelix.Tween;
using System;

namespace Dravatia.BabyCareDay
{
	public class ShopConfettiController : PtdComponentActive, IUpdateableComponent
	{
		public GameObject m_template;
		public BaseReceiverEv m_onStartConfettiEv;
		public BaseReceiverEv m_onStopConfettiEv;
		public RectTransform m_area;

		public List<Sprite> m_sprites = new List<Sprite>();
		public int m_total;

		private List<ShopConfetti> m_confetties = new List<ShopConfetti> ();

		private System.Random m_rand;
		private bool m_isAnimated;

		public override void InitComponent(Norvelix.Core.ISceneStarter sceneStarter, IGameController gameController)
		{
			base.InitComponent (sceneStarter, gameController);
			m_rand = Norvelix.MathExtensions.GetRandom ();
			for (int i = 0; i < m_total; i++) {
				GameObject GO = null;
				// Index 0 uses the template object itself, and later indices are clones of it.
				if(i == 0){
					GO = m_template;
				}else{
					GO = GameObject.Instantiate(m_template);
				}

				GO.name = "confetti" + i;
				GO.transform.SetParent (this.transform, false);
				// Next(0, Count) can return any valid index, so at least one sprite is required.
				int spriteIdx = m_rand.Next (0, m_sprites.Count);
				var image = GO.GetComponent<UnityEngine.UI.Image> ();
				image.sprite = m_sprites [spriteIdx];
				image.SetNativeSize ();

				ShopConfetti shopCon = GO.GetComponent<ShopConfetti> ();
				// InitConfetti hides each piece and places it above the area, so nothing shows
				// until the start event.
				shopCon.InitConfetti (m_area);
				m_confetties.Add (shopCon);
			}
		} 

		public override void OnStartGame ()
		{
			base.OnStartGame ();
		}

		public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope)
		{
			base.OnReceiveEvent (ev, scope);

			if (IsActive) {
				if (m_onStartConfettiEv.Matches (ev, scope)) {
					m_isAnimated = true;
					for (int i = 0; i < m_total; i++) {
						m_confetties [i].gameObject.SetActive (true);
					}
					return true;
				}

				if (m_onStopConfettiEv.Matches (ev, scope)) {
					m_isAnimated = false;
					for (int i = 0; i < m_total; i++) {
						// Resetting before hiding means the next start begins from fresh spawn
						// positions above the area.
						m_confetties [i].Reset ();
						m_confetties [i].gameObject.SetActive (false);
					}
					return true;
				}
			}

			return false;
		}

		public void UpdateComponent(float dt)
		{
			if (IsActive && m_isAnimated) {
				// Every loop here uses m_total, which matches the pool size only while it keeps
				// the value it had at init.
				for (int i = 0; i < m_total; i++) {
					m_confetties [i].UpdateConfetti (dt);
				}
			}
		}
    }
}
