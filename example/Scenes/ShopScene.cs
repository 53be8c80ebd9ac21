/*
 * Builds the shop scene: a moving street, a shop wider than the canvas with a customer who walks
 * to a target range, a cart that picks between changing or staying in the scene, a cash register
 * with number keys, a ten-second clock and confetti. The canvas may be resized by
 * Util.ResizeCanvasOnWeirdSizing. Positions that depend on the real width therefore use w, read
 * after that call, while Width stays the design width. The register deactivates on the clock's
 * ev_time_up, and the other pieces talk through the event ids set on them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Norvelix;
using Norvelix.Pretend;
using Dravatia.BabyCareDay;
using static Example.Kit;
using static Example.PretendKit;

namespace Example {
	static class ShopScene {
		public const string Name = "Shop";
		public const int Width = 1136, Height = 640;

		public static void Build() {
			RectTransform canvas = Canvas(Width, Height);
			// Must run before w is read, so every width-based position below uses the resulting
			// size.
			Util.ResizeCanvasOnWeirdSizing(canvas.gameObject);
			float w = canvas.sizeDelta.x;
			Setup(canvas.gameObject, "bgm_shop");

			// the street, twice the canvas wide; Street puts its left edge on the canvas's left edge at X 0 (ShopBGMove counts from there)
			GameObject street = Obj("Street", canvas, Width - w / 2, 0, 2 * Width, Height);
			var drive = Img("Background", street.transform, 0, 0, 2 * Width, Height).gameObject.AddComponent<ShopBGMove>();
			drive.m_targetRect = canvas;
			drive.m_speed = -800;
			drive.m_moveToAnchoredTargetEvs = new[] { new ShopBGMove.MoveToAnchoredTargetEv {
				m_eventId = "ev_drive",
				m_onMoveDone = new ShopBGMove.MoveToAnchoredTargetSenderEv(new BaseSenderEv("Background", "ev_arrived")),
			} };

			// the shop, wider than the canvas: Screen puts its left edge on the canvas's
			GameObject screen = Obj("Screen", canvas, 0, 0, 1400, Height);
			Image shop = Img("Shop", screen.transform, 0, 0, 1400, Height);
			screen.AddComponent<ShopScreenAutoScroll>().m_reference = shop.rectTransform;

			Image customer = Img("Customer", shop.transform, -450, -120, 100, 200);
			var walk = customer.gameObject.AddComponent<ShopMoveToRange>();
			walk.m_moveToRangeEvs = new[] { new ShopMoveToRange.MoveToRangeEv {
				// ev_walk moves the customer from (-450, -120) to (-150, -120) within a range of
				// (60, 20) in one second, at the same height.
				m_eventId = "ev_walk", m_target = new Vector2(-150, -120), m_range = new Vector2(60, 20), m_duration = 1,
				m_onMoveDoneEv = new ShopMoveToRange.MoveToRangeSenderEv(new BaseSenderEv("Customer", "ev_walked")),
			} };

			var cart = Img("Cart", shop.transform, -250, -220, 160, 120).gameObject.AddComponent<ShopNextSceneController>();
			cart.m_onDroppedItemEv = On("", "ev_item_dropped");
			cart.m_onCheckNextSceneEv = On("", "ev_checkout");
			cart.m_onChangeSceneEv = new BaseSenderEv("Cart", "ev_next_scene");
			cart.m_onStaySceneEv = new BaseSenderEv("Cart", "ev_stay");

			// the cash register: keys 1-9 in three rows, 0 and Submit below; it closes when the time is up
			Image desk = Img("Register", shop.transform, 250, 0, 330, 460);
			var register = desk.gameObject.AddComponent<ShopCashRegisterController>();
			register.m_textInput = Txt("Input", desk.transform, 0, 190);
			register.m_textTotal = Txt("Total", desk.transform, 0, 150);
			// The payment text is a child of the customer, 120 above its centre, so it moves with
			// the customer.
			register.m_paymentText = Txt("Payment", customer.transform, 0, 120);
			for (int i = 0; i < 10; i++) {
				// n copies i on each pass, so each listener captures its own key number rather
				// than the loop's final value.
				int n = i;
				// Keys 1 to 9 take column (i - 1) % 3 and row (i - 1) / 3. Key 5 lands at X -100 +
				// 100 = 0, Y 80 - 90 = -10, and key 9 at X 100, Y -100. Key 0 goes at (-100,
				// -190), left of Submit.
				Image key = i == 0 ? Img("Key0", desk.transform, -100, -190, 80, 80) : Img("Key" + i, desk.transform, -100 + (i - 1) % 3 * 100, 80 - (i - 1) / 3 * 90, 80, 80);
				key.gameObject.AddComponent<Button>().onClick.AddListener(() => register.OnTapNumber(n));
			}
			Img("Submit", desk.transform, 50, -190, 180, 80).gameObject.AddComponent<Button>().onClick.AddListener(register.OnTapSubmit);
			register.m_onCountItemInCartEv = On("", "ev_item_in_cart");
			register.m_onItemInBag = On("", "ev_item_in_bag");
			register.m_onSubmitPriceEv = new BaseSenderEv("Register", "ev_price_submitted");
			register.m_onAllItemDone = new BaseSenderEv("Register", "ev_all_bagged");
			// ev_time_up from Clock is the event the clock below sends when its countdown of 10
			// ends.
			register.m_onDeactivateEvs = new[] { On("Clock", "ev_time_up") };

			// Placed 60 inside the resized right edge and 40 below the design top.
			var clock = Obj("Clock", canvas, w / 2 - 60, Height / 2 - 40).AddComponent<ShopTimerEndGame>();
			clock.m_timerStartEv = new ShopTimerEndGame.TimerStartEv {
				m_eventId = "ev_start_timer", countdown = 10,
				m_onTimerDoneEv = new ShopTimerEndGame.TimerDoneEv(new BaseSenderEv("Clock", "ev_time_up")),
			};
			clock.m_timerStopEv = On("", "ev_stop_timer");

			// The area spans the resized width w. Eight pieces use three sprites of different
			// sizes, and raycastTarget is off on the template.
			GameObject area = Obj("Confetti", canvas, 0, 0, w, Height);
			Image piece = Img("Piece", area.transform, 0, 0, 20, 30);
			piece.raycastTarget = false;
			piece.gameObject.AddComponent<ShopConfetti>();
			var confetti = area.AddComponent<ShopConfettiController>();
			confetti.m_template = piece.gameObject;
			confetti.m_area = (RectTransform)area.transform;
			confetti.m_sprites = new List<Sprite> { Sprite("confetti_red", 20, 30), Sprite("confetti_blue", 30, 20), Sprite("confetti_gold", 24, 24) };
			confetti.m_total = 8;
			confetti.m_onStartConfettiEv = On("", "ev_confetti_on");
			confetti.m_onStopConfettiEv = On("", "ev_confetti_off");
		}
	}
}
