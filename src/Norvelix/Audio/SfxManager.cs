using System;
using System.Collections.Generic;

namespace Norvelix.Audio {
	// Sound effects on pooled sources. There is no audio device: a looping sound plays until it is stopped,
	// one that does not loop ends at once.
	public class SfxManager {
		public List<CAudioSource> m_sources = new List<CAudioSource>();

		public void PlaySound(string name, float volume = 1f, float delay = 0f, bool loop = false, Action onDone = null) {
			CAudioSource source = m_sources.Find(item => !item.IsPlaying);
			if (source == null) {
				source = new CAudioSource();
				m_sources.Add(source);
			}
			source.Play(name, loop, onDone);
		}

		public void StopAudioByName(string name, bool fade, float time) {
			foreach (CAudioSource source in m_sources) {
				if (source.IsPlaying && source.GetAudioName() == name) {
					source.StopSoundImmediate();
				}
			}
		}
	}

	public class CAudioSource {
		private string m_name;

		public bool IsPlaying { get; private set; }

		public void Play(string name, bool loop, Action onDone) {
			m_name = name;
			IsPlaying = loop;
			if (!loop) {
				onDone?.Invoke();
			}
		}

		public string GetAudioName() {
			return m_name;
		}

		public void StopSoundImmediate() {
			IsPlaying = false;
		}
	}
}
