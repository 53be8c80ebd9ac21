/*
 * Shows food images from a fixed pool of clones when a matching event arrives, and hides them
 * again in reverse order on undo. InitComponent loads the sprites from the resource folders and
 * builds m_maxCount hidden images. A clone event takes a free image, gives it the sprite named by
 * the event id and shows it on top. An undo event hides the most recently shown image. Each action
 * can broadcast its own follow-up event.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvelix.Core;
using Norvelix.UI;
using UnityEngine.UI;

namespace Norvelix.Pretend {
	public class PtdFoodCloneable : PtdComponentActive {
		public Image				m_reference;
		public RectTransform		m_cloneArea;
		public string[]				m_spriteFolders;
		public CloneableEv[]		m_cloneEvs;
		public BaseReceiverEv[]		m_undoEvs;
		public int					m_maxCount;

		public bool					m_hasClonedEv;
		[ConditionalHideAttribute("m_hasClonedEv", true)]
		public BaseSenderEv			m_clonedEv;

		public bool					m_hasUndoneEv;
		[ConditionalHideAttribute("m_hasUndoneEv", true)]
		public BaseSenderEv			m_undoneEv;

		private Dictionary<string, Sprite>	m_sprites = new Dictionary<string, Sprite>();
		private Stack<Image>				m_items = new Stack<Image>();

		private Stack<Image>				m_released = new Stack<Image>();

		public override void InitComponent(ISceneStarter sceneStarter, IGameController gameController) {
			base.InitComponent(sceneStarter, gameController);

			for (int i = 0; i < m_spriteFolders.Length; i++) {
				Sprite[] sprites = Resources.LoadAll<Sprite>(m_spriteFolders[i]);
				for (int j = 0; j < sprites.Length; j++) {
					Debug.Log(j);
					// Dictionary.Add throws on a repeated key, so two sprites with the same name
					// in any of the folders stop loading.
					m_sprites.Add(sprites[j].name, sprites[j]);
				}
			}

			for (int i = 0; i < m_maxCount; i++) {
				Image img = null;
				// The reference image is the first pool entry; the others are copies placed under
				// m_cloneArea.
				if (i == 0) {
					img = m_reference;
				}
				else {
					GameObject newclone = Instantiate(m_reference.gameObject);
					newclone.name = m_reference.name + i.ToString();
					newclone.transform.SetParent(m_cloneArea, false);

					img = newclone.GetComponent<Image>();
				}
				img.gameObject.SetActive(false);
				m_items.Push(img);
			}
		}

		public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope) {
			base.OnReceiveEvent(ev, scope);
			if (IsActive) {
				for (int i = 0; i < m_cloneEvs.Length; i++) {
					if (m_cloneEvs[i].Matches(ev, scope, false)) {
						if (m_items.Count > 0) {
							Sprite sprite = null;
							// An event id with no matching sprite leaves the image with a null
							// sprite.
							m_sprites.TryGetValue(ev.m_eventId, out sprite);

							Image img = m_items.Pop();
							img.sprite = sprite;
							img.SetNativeSize();
							// The sprite's native size is halved, so a 200x100 sprite shows as
							// 100x50.
							img.GetComponent<RectTransform>().SetWidth(img.GetComponent<RectTransform>().Width() * 0.5f);
							img.GetComponent<RectTransform>().SetHeight(img.GetComponent<RectTransform>().Height() * 0.5f);
							img.gameObject.SetActive(true);
							// The newest image is drawn above its siblings.
							img.rectTransform.SetAsLastSibling();

							m_released.Push(img);

							if (m_hasClonedEv) {
								BroadcastEvent(m_clonedEv);
							}
						}
						// A matched clone event counts as handled even when the pool is empty and
						// nothing is shown.
						return true;
					}
				}
				
				for (int i = 0; i < m_undoEvs.Length; i++) {
					// Each matching undo entry pops one image, so two matching entries undo two
					// clones in one call.
					if (m_undoEvs[i].Matches(ev, scope, false) && m_released.Count > 0) {
						Image img = m_released.Pop();
						img.gameObject.SetActive(false);
						m_items.Push(img);

						if (m_hasUndoneEv) {
							BroadcastEvent(m_undoneEv);
						}
					}
				}
			}
			return false;
		}
	}
}
