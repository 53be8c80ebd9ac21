/*
 * Keeps one looping music track through the shared SfxManager: asking for the current track does
 * nothing, and otherwise the old track stops first.
 */
using Norvelix.Audio;
using Norvelix.Modular;

namespace Dravatia.Pretend {
	// Engine system of the pretend scenes: their background music.
	public class NordetorPtdSystem {
		private string m_bgm;

		public void PlayBGM(string name) {
			if (name == m_bgm) {
				return;
			}
			SfxManager sfx = CEngine.Instance.GetSystem<AudioSystem>().GetManager<SfxManager>();
			if (m_bgm != null) {
				sfx.StopAudioByName(m_bgm, false, 0f);
			}
			m_bgm = name;
			// Looping keeps the source playing until StopAudioByName stops it.
			sfx.PlaySound(name, 1f, 0f, true);
		}

		public string GetCurrentBGM() {
			return m_bgm;
		}
	}
}
