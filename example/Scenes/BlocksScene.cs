/*
 * Builds the blocks game scene on a 640×960 canvas for BlocksGameController. It adds a top bar,
 * score texts, an 8×8 grid with one cell prefab, the piece selection with its item template and
 * rotator, a line-score fade, the crown fly animation and a game-over screen given to
 * CScreenManager. Piece data comes from every GridColor value, each with a 60×60 sprite named
 * after the colour. The cell's scored animations are built from that same list, so their ids match
 * the colour names. Starter runs last, after everything is wired. Rect, Hidden and Spin are local
 * shortcuts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Norvelix.Generic;
using Norvelix.Tween;
using Norvelix.UI;
using Dravatia.Blocks;
using static Example.Kit;

namespace Example {
	static class BlocksScene {
		public const string Name = Constants.SceneGame;
		public const int Width = 640, Height = 960;

		public static void Build() {
			RectTransform canvas = Canvas(Width, Height);
			// Enum.GetValues yields all ten colours, Special included, so m_pieces gets ten
			// entries in declaration order.
			GridColor[] colors = Enum.GetValues<GridColor>();
			Sprite crown = Sprite("Crown", 30, 30);
			var game = canvas.gameObject.AddComponent<BlocksGameController>();
			var screens = canvas.gameObject.AddComponent<CScreenManager>();
			game.m_mainCanvas = canvas;
			game.m_spriteCrown = crown;
			game.m_pieces = colors.Select(c => new GridPieceData { Color = c, Sprite = Sprite(c.ToString(), 60, 60) }).ToList();

			// the top bar sits at the top edge: Top stands in for its top anchor
			GameObject top = Obj("Top", canvas, 0, Height / 2 - 50, Width, 100);
			game.m_topBar = Img("TopBar", top.transform, 0, 0, Width, 100).rectTransform;
			game.m_txtHighScore = Txt("HighScore", game.m_topBar, 200, 0);
			Image black = Img("TopBlack", game.m_topBar, 0, 75, Width, 50);
			black.color = new Color(0, 0, 0, 1);
			black.gameObject.SetActive(false);
			game.m_topBlack = black.gameObject;
			game.m_txtScore = Txt("Score", canvas, 0, 320);

			// grid: 8 cells of 60 and the margins that BlocksGrid.InitGrid leaves
			var grid = Obj("Grid", canvas, 0, 0, 514, 524).AddComponent<BlocksGrid>();
			GameObject cell = Obj("Cell", grid.transform, 0, 0, 60, 60);
			var gridItem = cell.AddComponent<BlocksGridItem>();
			gridItem.m_imgFilled = Img("Filled", cell.transform, 0, 0, 60, 60);
			gridItem.m_imgCanFill = Hidden(Img("CanFill", cell.transform, 0, 0, 60, 60));
			gridItem.m_imgHelper = Hidden(Img("Helper", cell.transform, 0, 0, 60, 60));
			gridItem.m_imgCrown = Img("Crown", cell.transform, 0, 0, 30, 30, crown);
			gridItem.m_imgAnim = Hidden(Img("Anim", cell.transform, 0, 0, 60, 60));
			// Each animation's id is a colour name and its single frame is that colour's piece
			// sprite, for example id "Red" with the Red sprite.
			gridItem.m_animOnScored = game.m_pieces.Select(p => new AnimData { m_id = p.Color.ToString(), m_frames = new[] { p.Sprite } }).ToArray();
			Fade(gridItem.m_imgFilled.gameObject, "scored", 0.3f, 1, 0);
			// Both tweens on Filled carry the id "scored" and last 0.3 s: a fade from 1 to 0 and a
			// rotation to 90.
			Tween<TweenRotation>(gridItem.m_imgFilled.gameObject, "scored", 0.3f).m_to = 90;
			grid.m_prefabItem = cell;

			// selection: three pieces move in from the right to Active; Bomb holds the bomb piece
			var select = Obj("Selection", canvas, -50, -360, Width, 150).AddComponent<BlocksSelect>();
			select.m_parentPool = Rect(Obj("Pool", select.transform));
			select.m_parentActive = Rect(Obj("Active", select.transform, 0, 0, Width, 150));
			select.m_parentBomb = Rect(Obj("Bomb", select.transform, 50, 0, 150, 150));
			Image item = Img("Item", select.transform, 0, 0, 150, 150);
			// The item's own image is fully transparent; only its child images show.
			item.color = new Color(1, 1, 1, 0);
			var selectItem = item.gameObject.AddComponent<BlocksSelectItem>();
			selectItem.m_parentImages = Rect(Obj("Images", item.transform, 0, 0, 150, 150));
			selectItem.m_tweenRotate = Spin(Img("Rotate", item.transform, 0, 0, 150, 150), "rotate");
			selectItem.m_tweenBomb = Spin(Img("BombRing", item.transform, 0, 0, 150, 150), "bomb");
			// The template is deactivated only after all its children and tweens are attached.
			item.gameObject.SetActive(false);
			select.m_templateItem = item.gameObject;

			Image rotator = Img("Rotator", canvas, -265, -360, 80, 80);
			var rot = select.m_rotator = rotator.gameObject.AddComponent<BlocksSelectRotator>();
			rot.m_imgGauge = Img("Gauge", rotator.transform, 0, 0, 80, 80);
			rot.m_txtCount = Txt("Count", rotator.transform, 30, -30);
			// Scales the rotator from 1.3 down to 1 in 0.3 s, and keeps the tween as m_tweenScale.
			rot.m_tweenScale = Scale(rotator.gameObject, "scale", 0.3f, Vector2.one * 1.3f, Vector2.one);

			game.m_grid = grid;
			game.m_selection = select;
			game.m_txtLineCompleteScore = Txt("LineScore", canvas, 0, 0);
			game.m_tweenTxtLineComplete = Fade(game.m_txtLineCompleteScore.gameObject, "linescore", 1f, 1, 0);

			// crowns fly in the grid's frame (the grid is at the canvas centre) to the rotator
			Image crownAnim = Img("CrownAnim", canvas, 0, 0, 40, 40, crown);
			// With raycastTarget off, the flying crown doesn't catch the pointer.
			crownAnim.raycastTarget = false;
			game.m_templateCrownAnim = crownAnim.gameObject.AddComponent<BlocksCrownAnim>();
			game.m_crownAnimDest = rotator.rectTransform;

			Image over = Img("GameOver", canvas, 0, 0, Width, Height);
			game.m_txtEndScore = Txt("EndScore", over.transform, 0, 100);
			game.m_imgEndNewBest = Hidden(Img("NewBest", over.transform, 0, 200, 200, 60)).gameObject;
			// Restart and Home call the controller's methods directly on click, not through
			// events.
			Img("Restart", over.transform, -120, -200, 200, 80).gameObject.AddComponent<Button>().onClick.AddListener(game.Restart);
			Img("Home", over.transform, 120, -200, 200, 80).gameObject.AddComponent<Button>().onClick.AddListener(game.Home);
			// The game-over image is the only screen given to the manager, and it is left active
			// here.
			screens.m_screens = new List<GameObject> { over.gameObject };

			Starter(canvas.gameObject, game, screens);
		}

		static RectTransform Rect(GameObject go) => (RectTransform)go.transform;

		/// <summary>
		/// Returns the same image so it can wrap an Img call inline.
		/// </summary>
		static Image Hidden(Image image) {
			image.gameObject.SetActive(false);
			return image;
		}

		/// <summary>
		/// Deactivates the image, then adds a looping one-second rotation to -360, one full turn.
		/// </summary>
		static TweenRotation Spin(Image image, string id) {
			image.gameObject.SetActive(false);
			var tween = Tween<TweenRotation>(image.gameObject, id, 1f, 0, true);
			tween.m_to = -360;
			return tween;
		}
	}
}
