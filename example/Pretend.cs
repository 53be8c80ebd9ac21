using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Norvelix.Audio;
using Norvelix.Modular;
using Norvelix.Pretend;

namespace Example {
	// What every pretend scene holds besides its components: the controller, the starter, and the host's printers.
	static class PretendKit {
		// Where broadcast events are printed (the program's Commands print to the console; a test sets its own).
		public static TextWriter Output = Console.Out;

		public static PtdGameController Setup(GameObject canvas, string bgm) {
			PtdGameController controller = canvas.AddComponent<PtdGameController>();
			controller.m_bgm = bgm;
			Kit.Obj("Events", canvas.transform, 0, 0, 0, 0).AddComponent<EventPrinter>();
			Kit.Txt("Sounds", canvas.transform, 0, ((RectTransform)canvas.transform).sizeDelta.y / 2 - 20).gameObject.AddComponent<SoundList>();
			Kit.Starter(canvas, controller);
			return controller;
		}

		public static BaseReceiverEv On(string sender, string eventId) {
			return new BaseReceiverEv { m_senderId = sender, m_eventId = eventId };
		}

		// Looping sounds that the scene plays from its start (its audio sources).
		public static void Loop(params string[] sounds) {
			foreach (string sound in sounds) {
				Sfx().PlaySound(sound, 1f, 0f, true);
			}
		}

		public static SfxManager Sfx() {
			return CEngine.Instance.GetSystem<AudioSystem>().GetManager<SfxManager>();
		}
	}

	// Prints every event that passes: "event SENDER EVENT" ("-" for no sender).
	class EventPrinter : PtdComponentActive {
		public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope) {
			base.OnReceiveEvent(ev, scope);
			PretendKit.Output.WriteLine($"event {(string.IsNullOrEmpty(ev.m_senderId) ? "-" : ev.m_senderId)} {ev.m_eventId}");
			return false;
		}
	}

	// Shows the sounds that are playing (there is no audio device), for `show`.
	class SoundList : MonoBehaviour {
		private void Update() {
			GetComponent<Text>().text = string.Join(" ", PretendKit.Sfx().m_sources.Where(s => s.IsPlaying).Select(s => s.GetAudioName()));
		}
	}
}
