/*
 * Builds the block-stacking minigame on a 640×1136 canvas for BlockStackGameController. It adds
 * two stacked backgrounds and a floor, a machine with the block's drop place, a block template
 * with four colour sprites and a face controller, a full-screen tap area and BirdScene's result
 * panel. MoveUp gives the backgrounds, floor and template the same tw_moveup tween: an offset of
 * one block height down, (0, -100), over 0.3 s. PretendKit.Setup runs last.
 */
using UnityEngine;
using Norvelix.Tween;
using Dravatia.BabyCareDay.BlocksMiniGame;
using static Example.Kit;

namespace Example {
	static class StackScene {
		public const string Name = "Stack";
		public const int Width = 640, Height = 1136;
		const int BlockW = 120, BlockH = 100;

		public static void Build() {
			RectTransform canvas = Canvas(Width, Height);
			Transform game = Obj("Game", canvas, 0, 0, Width, Height).transform;
			BlockStackGameController ctl = game.gameObject.AddComponent<BlockStackGameController>();
			Sprite bg = Sprite("stack_bg", Width, Height);
			ctl.m_bg1 = MoveUp(Img("BG1", game, 0, 0, Width, Height, bg).gameObject);
			ctl.m_bg2 = MoveUp(Img("BG2", game, 0, Height, Width, Height, bg).gameObject);
			// The floor's centre at -BlockH / 2 - 100 = -150 with height 200 puts its top at -50.
			// That is the bottom edge of the base block, which is centred at 0 with height 100.
			ctl.m_floor = MoveUp(Img("Floor", game, 0, -BlockH / 2 - 100, Width, 200, Sprite("floor", Width, 200)).gameObject);

			BlockMachine machine = Obj("Machine", game, 0, 420, 200, 100).AddComponent<BlockMachine>();
			GameObject claw = Img("Claw", machine.transform, 0, 0, 200, 100, Sprite("machine", 200, 100)).gameObject;
			Scale(claw, "tw_release", 0.4f, new Vector2(1.3f, 1), Vector2.one);
			// BlockPlace is 110 below the machine's centre and has the block's size.
			machine.m_blockPlace = (RectTransform)Obj("BlockPlace", machine.transform, 0, -110, BlockW, BlockH).transform;
			ctl.m_machine = machine;
			ctl.m_scoreText = Txt("Score", game, 0, 520, "0");
			ctl.m_timerText = Txt("Timer", game, 260, 520, "60");

			// Block 0 (the template) is the tower's base; it stays outside Game, whose chainer would otherwise play its tw_moveup too.
			ctl.m_blockStackArea = (RectTransform)Obj("StackArea", canvas, 0, 0, Width, Height).transform;
			Block block = Obj("Block", ctl.m_blockStackArea, 0, 0, BlockW, BlockH).AddComponent<Block>();
			MoveUp(block.gameObject);
			block.m_content = Img("Content", block.transform, 0, 0, BlockW, BlockH);
			foreach (string c in new[] { "red", "blue", "green", "yellow" }) {
				block.m_sprite.Add(Sprite("block_" + c, BlockW, BlockH));
			}
			Scale(block.m_content.gameObject, "tw_squeeze", 0.3f, new Vector2(1.2f, 0.8f), Vector2.one);
			BlockFaceController face = Obj("Face", block.m_content.transform, 0, 0, BlockW, BlockH).AddComponent<BlockFaceController>();
			// Six faces, Face0 to Face5, each get their own tween id (tw_face0 to tw_face5) and
			// start hidden; only the idle face stays active.
			for (int i = 0; i < 6; i++) {
				GameObject f = Img("Face" + i, face.transform, 0, 0, 80, 50, Sprite("face" + i, 80, 50)).gameObject;
				Scale(f, "tw_face" + i, 1.5f, new Vector2(0.6f, 0.6f), Vector2.one);
				f.SetActive(false);
				face.m_faces.Add(f);
			}
			face.m_faceIdle = Img("Idle", face.transform, 0, 0, 80, 50, Sprite("face_idle", 80, 50)).gameObject;
			block.m_blockFace = face;
			ctl.m_blockTemplate = block;

			// Created after Game and StackArea, so as a later sibling it draws over them; the
			// panel, added next, draws over it.
			ctl.m_tapArea = Img("Tap", canvas, 0, 0, Width, Height).gameObject.AddComponent<BlockStackTap>();
			ctl.m_panel = BirdScene.Panel(canvas);
			PretendKit.Setup(canvas.gameObject, "bgm_stack");
		}

		/// <summary>
		/// Returns the RectTransform so the result can be assigned inline.
		/// </summary>
		static RectTransform MoveUp(GameObject go) {
			Tween<TweenMove>(go, "tw_moveup", 0.3f).m_offset = new Vector2(0, -BlockH);
			return (RectTransform)go.transform;
		}
	}
}
