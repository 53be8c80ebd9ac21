/*
 * Shared per-GameObject state for pretend components: a tween chainer holding the tween components
 * of the object and its descendants, and a gesture handler made on request.
 */
using UnityEngine;
using Norvelix.Tween;
using Norvelix.UI;

namespace Norvelix.Pretend {
	// The pretend object that components on one GameObject share.
	public class PtdObject {
		private GameObject m_gameObject;

		public CTweenChainer Tweener { get; private set; }
		public CGestureHandler Gestures { get; private set; }
		public Transform RootTransform { get { return m_gameObject.transform; } }

		public PtdObject(GameObject gameObject) {
			m_gameObject = gameObject;
			Tweener = new CTweenChainer();
			Tweener.Add(gameObject, true);
		}

		/// <summary>
		/// Made only on the first call; later calls keep the same handler and its listeners.
		/// </summary>
		public void InitGestureHandler() {
			if (Gestures == null) {
				Gestures = new CGestureHandler(m_gameObject);
			}
		}
	}
}
