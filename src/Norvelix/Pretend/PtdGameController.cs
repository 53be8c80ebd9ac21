/*
 * Scene controller for pretend scenes. On init it finds the pretend components under the root
 * object, inactive ones too, groups those on one GameObject under a shared PtdObject, then inits
 * them. On start it plays the scene music and starts the components. Each frame it runs every
 * object's tweens, then the components that take updates, and broadcast events reach every
 * component in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix.Core;
using Dravatia.Pretend;

namespace Norvelix.Pretend {
	public class PtdGameController : MonoBehaviour, IGameController, ISceneController {
		public string m_bgm;

		private PtdComponentActive[] m_components;
		private List<PtdObject> m_owners = new List<PtdObject>();
		private Queue<BaseSenderEv> m_events = new Queue<BaseSenderEv>();
		private bool m_delivering;

		public void InitSceneController(ISceneStarter sceneStarter) {
			// transform.root covers the whole hierarchy of this object's root, not only the
			// objects below this controller.
			m_components = transform.root.GetComponentsInChildren<PtdComponentActive>(true);
			Dictionary<GameObject, PtdObject> owners = new Dictionary<GameObject, PtdObject>();
			foreach (PtdComponentActive component in m_components) {
				PtdObject owner;
				// Keyed by GameObject, so components on one object share one PtdObject and its
				// tweener.
				if (!owners.TryGetValue(component.gameObject, out owner)) {
					owner = new PtdObject(component.gameObject);
					owners.Add(component.gameObject, owner);
					m_owners.Add(owner);
				}
				component.Owner = owner;
			}
			// A separate pass, so every Owner is set before any InitComponent runs.
			foreach (PtdComponentActive component in m_components) {
				component.InitComponent(sceneStarter, this);
			}
		}

		public void StartSceneController(ISceneStarter sceneStarter) {
			if (!string.IsNullOrEmpty(m_bgm)) {
				// Music goes through an engine system, and asking for the name already playing
				// leaves it running.
				sceneStarter.Engine.GetSystem<NordetorPtdSystem>().PlayBGM(m_bgm);
			}
			foreach (PtdComponentActive component in m_components) {
				component.OnStartGame();
			}
		}

		public void UpdateSceneController(float dt) {
			foreach (PtdObject owner in m_owners) {
				owner.Tweener.Update(dt);
			}
			foreach (PtdComponentActive component in m_components) {
				if (component is IUpdateableComponent updateable) {
					updateable.UpdateComponent(dt);
				}
			}
		}

		// An event sent while another is being delivered waits until that one has reached every component.
		public void BroadcastEvent(BaseSenderEv ev) {
			m_events.Enqueue(ev);
			// A call made during delivery only queues its event; the outer loop delivers it later,
			// so events go out in the order they were sent.
			if (m_delivering) {
				return;
			}
			m_delivering = true;
			while (m_events.Count > 0) {
				BaseSenderEv next = m_events.Dequeue();
				foreach (PtdComponentActive component in m_components) {
					// Every component gets each event, whether active or not.
					component.OnReceiveEvent(next, EventScope.Scene);
				}
			}
			m_delivering = false;
		}
	}
}
