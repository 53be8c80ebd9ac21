/*
 * Hides every listed screen when the scene inits; after that ShowScreen turns one on or off by its
 * GameObject name, and start and update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix.Core;

namespace Norvelix.UI {
	// A scene controller that shows and hides the scene's screens by name.
	public class CScreenManager : MonoBehaviour, ISceneController {
		public List<GameObject> m_screens = new List<GameObject>();

		public void InitSceneController(ISceneStarter sceneStarter) {
			foreach (GameObject screen in m_screens) {
				screen.SetActive(false);
			}
		}

		public void StartSceneController(ISceneStarter sceneStarter) {
		}

		public void UpdateSceneController(float dt) {
		}

		public void ShowScreen(string name, bool show) {
			// Uses the first screen with that name; an unknown name throws, since Find returns
			// null.
			m_screens.Find(screen => screen.name == name).SetActive(show);
		}
	}
}
