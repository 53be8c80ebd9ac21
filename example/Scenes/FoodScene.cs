/*
 * Builds the food scene: a table that renders sauce, a plate that clones food, and a side
 * selection swiped horizontally, all linked by event ids. The selection sends ev_food from Side,
 * which is the plate's clone event. The plate sends ev_food_cloned, which activates the table's
 * renderer, and ev_food_undone after an ev_undo. The renderer's flush events list ev_wipe, and it
 * sends ev_sauce after rendering.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Norvelix.Pretend;
using Norvelix.UI;
using static Example.Kit;
using static Example.PretendKit;

namespace Example {
	static class FoodScene {
		public const string Name = "Food";
		public const int Width = 1136, Height = 640;

		public static void Build() {
			RectTransform canvas = Canvas(Width, Height);
			Setup(canvas.gameObject, "bgm_kitchen");

			// a tap on the table puts sauce there, once some food is on the plate
			Image table = Img("Table", canvas, 0, 80, Width, 400);
			var sauce = table.gameObject.AddComponent<PtdFoodRenderer>();
			sauce.m_reference = Img("Sauce", table.transform, 0, 0, 30, 30);
			sauce.m_parentArea = table.rectTransform;
			sauce.m_flushEvs = new[] { new PtdFoodRenderer.RendererEv { m_eventId = "ev_wipe" } };
			sauce.m_hasRenderedEv = true;
			sauce.m_onRenderedEv = new BaseSenderEv("Table", "ev_sauce");
			// The renderer starts inactive, and its only activation event is the plate's
			// ev_food_cloned.
			sauce.m_activeOnStart = false;
			sauce.m_onActivateEvs = new[] { On("Plate", "ev_food_cloned") };

			// the plate shows the food that the side selection names (sprites Resources/Food/ev_foodN.png); the food can be dragged
			Image plate = Img("Plate", table.transform, 250, 0, 300, 300);
			Image food = Img("Food", plate.transform, 0, 0, 100, 100);
			food.gameObject.AddComponent<UIFoodDraggable>();
			// The food image serves only as the cloner's reference, so it stays hidden. Clones go
			// into the plate's rect, at most 4.
			food.gameObject.SetActive(false);
			var cloner = plate.gameObject.AddComponent<PtdFoodCloneable>();
			cloner.m_reference = food;
			cloner.m_cloneArea = plate.rectTransform;
			cloner.m_spriteFolders = new[] { "Food" };
			cloner.m_cloneEvs = new[] { new PtdFoodCloneable.CloneableEv { m_senderId = "Side", m_eventId = "ev_food" } };
			cloner.m_undoEvs = new[] { On("", "ev_undo") };
			// A cap of 4, with each clone reported as ev_food_cloned and each undo as
			// ev_food_undone.
			cloner.m_maxCount = 4;
			cloner.m_hasClonedEv = true;
			cloner.m_clonedEv = new BaseSenderEv("Plate", "ev_food_cloned");
			cloner.m_hasUndoneEv = true;
			cloner.m_undoneEv = new BaseSenderEv("Plate", "ev_food_undone");

			// the side selection: 12 items 100 apart from its centre rightwards, scrolled between X -700 and -500
			Image side = Img("Side", canvas, -500, -250, 2400, 120);
			var selection = side.gameObject.AddComponent<PtdSideSelection>();
			selection.m_axis = SwipeAxis.Horizontal;
			selection.m_limit = new Vector2(-700, -500);
			selection.m_reference = Img("Item", side.transform, 0, 0, 100, 100);
			// Range(1, 12) gives sprites icon1 to icon12, one per item.
			selection.m_sprites = Enumerable.Range(1, 12).Select(i => Sprite("icon" + i)).ToArray();
			selection.m_hasSelectedEv = true;
			selection.m_onSelectedEv = new BaseSenderEv("Side", "ev_food");
		}
	}
}
