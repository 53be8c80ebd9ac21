/*
 * Builds the bath scene on a 1136×640 canvas: Setup's controller and printers, three looping
 * sounds, then components set up through event ids. Receivers come from On as a (sender, event id)
 * pair, and outgoing events are BaseSenderEv pairs. This wires the sponge wash and shower on/off
 * to the soap, the toy list, the dice roll, a filtered sound stop and the duck's reset tween.
 * Nothing is returned; the scene exists as the objects parented under the canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Norvelix;
using Norvelix.Pretend;
using Norvelix.Tween;
using Dravatia.BabyCareDay;
using static Example.Kit;
using static Example.PretendKit;

namespace Example {
	static class BathScene {
		public const string Name = "Bath";
		public const int Width = 1136, Height = 640;

		public static void Build() {
			RectTransform canvas = Canvas(Width, Height);
			Setup(canvas.gameObject, "bgm_bath");
			Loop("water", "splash", "quack");

			// soap foam: shown at the sponge on washing, shrinking while the shower cleans
			Image body = Img("Body", canvas, 0, 0, 360, 480);
			Image sponge = Img("Sponge", canvas, 400, -150, 140, 90);
			GameObject soap = Img("Soap", body.transform, 0, 0, 60, 60).gameObject;
			soap.AddComponent<BathBodySoap>();
			var wash = body.gameObject.AddComponent<BathBodySoapController>();
			wash.m_template = soap;
			// SoapPlace is a child of the sponge, 30 above its centre, so it moves with the
			// sponge.
			wash.m_spongeSoapPlace = (RectTransform)Obj("SoapPlace", sponge.transform, 0, 30, 10, 10).transform;
			wash.m_onWashBody = On("Sponge", "ev_wash");
			wash.m_onStartCleanBody = On("Shower", "ev_shower_on");
			wash.m_onStopCleanBody = On("Shower", "ev_shower_off");
			wash.m_total = 4;

			// the soap's film and shine: their alpha kept in [0, 1]
			foreach (var (name, alpha) in new[] { ("SoapFilm", -0.3f), ("SoapShine", 1.4f) }) {
				// Both start outside [0, 1], at -0.3 and 1.4. The sign picks the side: the film
				// goes to X -90 and the shine to X 90, both at Y 160.
				Image film = Img(name, body.transform, alpha < 0 ? -90 : 90, 160, 120, 60);
				film.SetAlpha(alpha);
				var keep = film.gameObject.AddComponent<BathSoapAlphaController>();
				keep.m_onSoapStart = On("", "ev_soap_start");
				keep.m_onDrag = On("", "ev_soap_drag");
			}

			GameObject tub = Obj("Tub", canvas, 0, -280, 1000, 60);
			// The bubble is a child of the tub and serves as the template, with the tub's own rect
			// as the spawn area.
			GameObject bubble = Img("Bubble", tub.transform, 0, 0, 40, 40).gameObject;
			bubble.AddComponent<BathBubble>();
			var bubbles = tub.AddComponent<BathBubbleController>();
			bubbles.m_template = bubble;
			bubbles.m_area = (RectTransform)tub.transform;
			bubbles.m_onShowBubble = On("", "ev_bubble");
			bubbles.m_total = 5;

			var toys = Obj("Toys", canvas, -450, 200).AddComponent<RandomEventList>();
			toys.m_onRandomEvs = new[] { On("", "ev_pick_toy") };
			toys.m_eventList = new List<BaseSenderEv>();
			// The array holds one RemoveListEv per toy, so its length of 3 must match names; the
			// loop fills it by index.
			toys.m_onRemoveList = new RandomEventList.RemoveListEv[3];
			string[] names = { "duck", "boat", "fish" };
			for (int i = 0; i < names.Length; i++) {
				// For "duck", this adds ev_duck from sender Toys, and below it adds a removal on
				// ev_duck_done that names ev_duck.
				toys.m_eventList.Add(new BaseSenderEv("Toys", "ev_" + names[i]));
				toys.m_onRemoveList[i] = new RandomEventList.RemoveListEv { m_eventId = "ev_" + names[i] + "_done", m_evToRemove = "ev_" + names[i] };
			}
			toys.m_onEmptyList = new BaseSenderEv("Toys", "ev_toys_empty");

			var dice = Obj("Dice", canvas, 450, 200).AddComponent<RandomNumber>();
			dice.m_randomOnStart = true;
			dice.m_minNumber = 1;
			// Two ranges are set: 1 to 3 on the component itself, and 1 to 6 on the ev_rolled
			// event it sends on ev_roll.
			dice.m_maxNumber = 3;
			dice.m_randomNumberEvs = new[] { new RandomNumber.RandomNumberEvent {
				m_eventId = "ev_roll",
				m_onRandomNumberEv = new RandomNumber.RandomNumberSenderEv(new BaseSenderEv("Dice", "ev_rolled")) { m_minNumber = 1, m_maxNumber = 6 },
			} };

			var quiet = Obj("Speaker", canvas, 450, 0).AddComponent<StopAllSfx>();
			quiet.m_onStopAllSfx = On("", "ev_quiet");
			// Filtering is on, and the filtered list holds only "water", one of the three loops
			// started above.
			quiet.m_isFiltered = true;
			quiet.m_filteredSounds = new[] { "water" };

			// the duck: its reset tween plays at start and on ev_reset_duck, which also stops its quack
			Image duck = Img("Duck", canvas, -400, -150, 100, 100);
			// Scales from 1.5 down to 1 over one second. Its id, tw_reset, is the name given to
			// the controller as m_tweenReset below.
			Scale(duck.gameObject, "tw_reset", 1f, new Vector2(1.5f, 1.5f), Vector2.one);
			var tweens = duck.gameObject.AddComponent<TweensController>();
			tweens.m_tweenReset = "tw_reset";
			tweens.m_tweensStopEvs = new[] { new TweensController.TweensStopEvent {
				m_eventId = "ev_reset_duck",
				m_onStoppedEv = new TweensController.OnStoppedSenderEv(new BaseSenderEv("Duck", "ev_duck_reset")),
			} };
			tweens.m_StopSounds = true;
			// "quack" matches one of the loops started at the top of Build.
			tweens.m_soundsToStop = new[] { "quack" };
		}
	}
}
