/*
 * Places a copy of a reference image wherever the owner is tapped, and hides all placed copies
 * when a flush event arrives. Hidden images wait in m_renderers for reuse; placed ones sit in
 * m_showings, and Flush moves them all back.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvelix.Core;
using Norvelix.UI;
using UnityEngine.UI;

namespace Norvelix.Pretend {
	public class PtdFoodRenderer : PtdComponentActive {
		public Image			m_reference;
		public RectTransform	m_parentArea;
		public RendererEv[]		m_flushEvs;

		public bool				m_hasRenderedEv;
		[ConditionalHideAttribute("m_hasRenderedEv", true)]
		public BaseSenderEv	m_onRenderedEv;

		private Stack<Image>	m_renderers = new Stack<Image>();
		private Stack<Image>	m_showings = new Stack<Image>();

		[System.Serializable]
		public class RendererEv : BaseReceiverEv {}

		public override void InitComponent(ISceneStarter sceneStarter, IGameController gameController) {
			base.InitComponent(sceneStarter, gameController);
			
			Owner.InitGestureHandler();
			Owner.Gestures.SetTappable();
			Owner.Gestures.OnTapListeners += OnTap;

			m_reference.gameObject.SetActive(false);
			// The reference image starts as the only pooled image.
			m_renderers.Push(m_reference);
		}

		public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope) {
			base.OnReceiveEvent(ev, scope);
			if (IsActive) {
				for (int i = 0; i < m_flushEvs.Length; i++) {
					if (m_flushEvs[i].Matches(ev, scope, false)) {
						Flush();
						return true;
					}
				}
			}
			
			return false;
		}
		
		private void OnTap(Vector2 pos) {
			if (IsActive) {
				Image img = null;
				if (m_renderers.Count > 0) {
					img = m_renderers.Pop();
				}
				else {
					GameObject newNode = Instantiate(m_reference.gameObject);
					img = newNode.GetComponent<Image>();
					img.name = "renderer";
				}

				m_showings.Push(img);
				// The position is set before SetParent, which keeps world position by default, so
				// the image stays at the tap point.
				img.rectTransform.position = pos;
				img.rectTransform.SetParent(m_parentArea);
				img.rectTransform.SetScale(Vector2.one);
				img.gameObject.SetActive(true);

				if (m_hasRenderedEv) {
					BroadcastEvent(m_onRenderedEv);
				}
			}
		}

		private void Flush() {
			// Every shown image is hidden and returned to the pool for later taps.
			while (m_showings.Count > 0) {
				Debug.Log("AA");
				Image img = m_showings.Pop();
				img.gameObject.SetActive(false);
				m_renderers.Push(img);
			}
		}
	}
}
