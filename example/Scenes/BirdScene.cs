/*
 * Builds the bird minigame on a 640×1136 canvas and hands the pieces to a BirdGameController. The
 * pieces are two stacked backgrounds, an obstacle controller with a template and six sprites, the
 * bird with its tweens, left and right tap halves, three lives, score and timer texts, and a
 * hidden result panel. PretendKit.Setup runs last, after the game objects exist. Panel is public
 * because StackScene reuses it.
 */
using UnityEngine;
using Norvelix.Tween;
using Dravatia.BabyCareDay;
using Dravatia.BabyCareDay.BirdMiniGame;
using static Example.Kit;

namespace Example {
	static class BirdScene {
		public const string Name = "Bird";
		public const int Width = 640, Height = 1136;

		public static void Build() {
			RectTransform canvas = Canvas(Width, Height);
			Transform game = Obj("Game", canvas, 0, 0, Width, Height).transform;
			BirdGameController ctl = game.gameObject.AddComponent<BirdGameController>();
			Sprite bg = Sprite("bird_bg", Width, Height);
			ctl.m_bg1 = Img("BG1", game, 0, 0, Width, Height, bg).rectTransform;
			// BG2 starts one screen height (1136) above BG1 and shares its sprite, so the two tile
			// vertically.
			ctl.m_bg2 = Img("BG2", game, 0, Height, Width, Height, bg).rectTransform;

			ObstacleController obs = Obj("Obstacles", game, 0, 0, Width, Height).AddComponent<ObstacleController>();
			foreach ((string n, int w, int h) in new[] { ("coin", 120, 120), ("cake", 160, 150), ("ice", 140, 180), ("wind", 180, 140), ("plane1", 240, 160), ("plane2", 260, 180) }) {
				obs.m_sprite.Add(Sprite(n, w, h));
			}
			Obstacle o = Obj("Obstacle", obs.transform).AddComponent<Obstacle>();
			o.m_image = Img("Image", o.transform, 0, 0, 60, 60);
			// Scaling X from 1 to -1 in a loop mirrors the coin back and forth every 0.6 s.
			Scale(o.m_image.gameObject, "tw_coin", 0.6f, new Vector2(1, 1), new Vector2(-1, 1), true);
			o.m_warning = Img("Warning", o.transform, -56, 0, 60, 60, Sprite("warning", 60, 60)).gameObject;
			Fade(o.m_warning, "tw_warning", 1, 1, 0);
			// The warning is hidden after its fade tween is attached, so it starts inactive.
			o.m_warning.SetActive(false);
			obs.m_obstacleTemplate = o;
			ctl.m_obstacleController = obs;

			// The Y of -Height / 2 - 100 = -668 places the bird 100 below the canvas's bottom edge
			// at -568.
			GameObject bird = Obj("Bird", game, 0, -Height / 2 - 100, 100, 100);
			ctl.m_bird = bird.AddComponent<Bird>();
			Scale(bird, "tw_point", 0.3f, new Vector2(1.3f, 1.3f), Vector2.one);
			GameObject body = Img("Body", bird.transform, 0, 0, 120, 100, Sprite("bird", 120, 100)).gameObject;
			Scale(body, "tw_bird", 0.4f, Vector2.one, new Vector2(1.05f, 0.95f), true);
			// Only m_from is set on each rotation: -20 for tw_rotateright and 20 for
			// tw_rotateleft.
			Tween<TweenRotation>(body, "tw_rotateright", 0.5f).m_from = -20;
			Tween<TweenRotation>(body, "tw_rotateleft", 0.5f).m_from = 20;
			Fade(body, "tw_hit", 0.6f, 0.2f, 1);

			foreach (bool right in new[] { false, true }) {
				// Each half is 320 wide and centred at ±160, so together they cover the 640-wide
				// screen without overlap.
				BirdTap tap = Img(right ? "Right" : "Left", game, right ? 160 : -160, 0, 320, Height).gameObject.AddComponent<BirdTap>();
				tap.m_isRight = right;
				ctl.m_birdTap.Add(tap);
			}
			Sprite heart = Sprite("life", 50, 50);
			for (int i = 0; i < 3; i++) {
				// Hearts sit at X -280, -220 and -160 along Y 520.
				ctl.m_lives.Add(Img("Life" + (i + 1), game, -280 + i * 60, 520, 50, 50, heart).gameObject);
			}
			ctl.m_scoreText = Txt("Score", game, 0, 520, "0");
			ctl.m_timerText = Txt("Timer", game, 260, 520, "45");
			ctl.m_panel = Panel(canvas);
			PretendKit.Setup(canvas.gameObject, "bgm_bird");
		}

		public static MinigamePanel Panel(Transform canvas) {
			MinigamePanel panel = Img("Panel", canvas, 0, 0, Width, Height, Sprite("panel", Width, Height)).gameObject.AddComponent<MinigamePanel>();
			panel.m_scoreText = Txt("Score", panel.transform, 0, 0);
			// The panel starts inactive, so it shows only when something activates it.
			panel.gameObject.SetActive(false);
			return panel;
		}
	}
}
