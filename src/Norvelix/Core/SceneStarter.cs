/*
 * Unity's Start runs InitSceneController on every listed controller before any
 * StartSceneController, so each start step can rely on all inits being done. Update then passes
 * the frame's delta time to each controller in list order. Every entry of m_controllers must
 * implement ISceneController, or the cast throws.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix.Modular;

namespace Norvelix.Core {
	// The start class of every scene: runs the scene's controllers on Unity's calls.
	public class SceneStarter : MonoBehaviour, ISceneStarter {
		public List<MonoBehaviour> m_controllers = new List<MonoBehaviour>();

		public CEngine Engine {
			get { return CEngine.Instance; }
		}

		/// <summary>
		/// Returns the first controller in list order that is a T, or null when none is.
		/// </summary>
		public T GetController<T>() where T : class {
			foreach (MonoBehaviour controller in m_controllers) {
				if (controller is T found) {
					return found;
				}
			}
			return null;
		}

		private void Start() {
			foreach (MonoBehaviour controller in m_controllers) {
				((ISceneController)controller).InitSceneController(this);
			}
			// This second pass begins only after all inits have finished.
			foreach (MonoBehaviour controller in m_controllers) {
				((ISceneController)controller).StartSceneController(this);
			}
		}

		private void Update() {
			foreach (MonoBehaviour controller in m_controllers) {
				((ISceneController)controller).UpdateSceneController(Time.deltaTime);
			}
		}
	}
}
