using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix.Tween {
	// Plays groups of tweens; a group's callback is called once all its tweens have ended.
	public class CTweenChainer {
		private class CPlaying {
			public List<ITween> m_tweens;
			public Action m_done;
		}

		private List<BaseTween> m_tweens = new List<BaseTween>();
		private List<CPlaying> m_playing = new List<CPlaying>();

		// The tween components of the object, and of all its descendants (inactive too) when asked.
		public void Add(GameObject root, bool children = false) {
			foreach (BaseTween tween in root.GetComponentsInChildren<BaseTween>(true)) {
				if (children || tween.gameObject == root) {
					m_tweens.Add(tween);
				}
			}
		}

		public void PlayExistingTween(string[] ids, Action done) {
			List<ITween> tweens = new List<ITween>();
			foreach (BaseTween tween in m_tweens) {
				if (Array.IndexOf(ids, tween.m_id) >= 0) {
					tween.Setup();
					tween.Play();
					tweens.Add(tween);
				}
			}
			Play(tweens, done);
		}

		public void PlayOnly(HashSet<ITween> tweens, Action done) {
			foreach (ITween tween in tweens) {
				tween.Start();
			}
			Play(new List<ITween>(tweens), done);
		}

		// Stopped tweens never call back; a group left empty is dropped.
		public void StopTween(string id) {
			Remove(tween => tween.Id == id);
		}

		public void Stop() {
			m_playing.Clear();
		}

		// Safe if a callback plays or stops tweens.
		public void Update(float dt) {
			foreach (CPlaying playing in m_playing.ToArray()) {
				if (!m_playing.Contains(playing)) {
					continue;
				}
				playing.m_tweens.RemoveAll(tween => !tween.UpdateTween(dt));
				if (playing.m_tweens.Count == 0) {
					m_playing.Remove(playing);
					playing.m_done?.Invoke();
				}
			}
		}

		private void Play(List<ITween> tweens, Action done) {
			if (tweens.Count == 0) {
				done?.Invoke();
				return;
			}
			// A tween played again leaves the group it was playing in.
			Remove(tween => tweens.Contains(tween));
			m_playing.Add(new CPlaying { m_tweens = tweens, m_done = done });
		}

		private void Remove(Predicate<ITween> match) {
			foreach (CPlaying playing in m_playing.ToArray()) {
				if (playing.m_tweens.RemoveAll(match) > 0 && playing.m_tweens.Count == 0) {
					m_playing.Remove(playing);
				}
			}
		}
	}
}
