/*
 * Drives the blocks scene through the same Commands the program uses, then checks texts, cell
 * states and piece positions. Each test gets its own temporary save directory, which Dispose
 * removes, and starts the scene afresh through Scenes.Start, optionally after writing a saved high
 * score. Helpers resolve objects by Commands.Find paths, seed grid cells directly, and deal pieces
 * until one with the needed shape or colour is on offer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Norvelix.UI;
using Dravatia.Blocks;
using Example;
using Xunit;

namespace Tests {
	public class BlocksTests : IDisposable {
		private readonly StringWriter m_out = new StringWriter();
		private readonly Commands m_commands;
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own directory.
		/// </summary>
		private readonly string m_dir = Directory.CreateTempSubdirectory().FullName;

		public BlocksTests() {
			m_commands = new Commands(m_out);
			// Set before any scene starts, so what the game saves under the persistent data path
			// lands in this directory.
			Application.persistentDataPath = m_dir;
		}

		public void Dispose() {
			Directory.Delete(m_dir, true);
		}

		private void Run(params string[] lines) {
			foreach (string line in lines) {
				m_commands.Run(line);
			}
		}

		/// <summary>
		/// A high of -1 writes no save file, and a width and height of 0 keep the scene's own size;
		/// Start(42) writes {"high":42} first.
		/// </summary>
		private static void Start(int high = -1, int width = 0, int height = 0) {
			if (high >= 0) {
				File.WriteAllText(BlocksPersister.GetPath(), "{\"high\":" + high + "}");
			}
			Scenes.Start("blocks", width, height);
		}

		private static int SavedHigh() {
			// System.Text.Json skips public fields unless IncludeFields is set.
			var options = new JsonSerializerOptions { IncludeFields = true };
			return JsonSerializer.Deserialize<GameData>(File.ReadAllText(BlocksPersister.GetPath()), options).high;
		}

		private static GameObject Obj(string path) => Commands.Find(path);
		private static string Txt(string path) => Obj(path).GetComponent<Text>().text;
		private static bool Shown(string path) => Obj(path).activeInHierarchy;
		private static BlocksGameController Game => Obj("Canvas").GetComponent<BlocksGameController>();
		private static BlocksSelect Select => Obj("Canvas/Selection").GetComponent<BlocksSelect>();
		private static string CellPath(int r, int c) => $"Canvas/Grid/Grid_{r}_{c}";
		private static bool Filled(int r, int c) => Shown(CellPath(r, c) + "/Filled");

		private static void Fill(Func<int, int, bool> filled, bool crownOn7_0 = false) {
			for (int r = 0; r < Constants.GridSize; r++) {
				for (int c = 0; c < Constants.GridSize; c++) {
					if (filled(r, c)) {
						// Sets cells straight on the grid items, with no scoring; only (7,0) can
						// get a crown.
						Obj(CellPath(r, c)).GetComponent<BlocksGridItem>().SetFilled(true, null, crownOn7_0 && r == 7 && c == 0);
					}
				}
			}
		}

		private static List<BlocksSelectItem> Actives() {
			Transform active = Obj("Canvas/Selection/Active").transform;
			return Enumerable.Range(0, active.childCount).Select(i => active.GetChild(i).GetComponent<BlocksSelectItem>()).ToList();
		}

		/// <summary>
		/// The Nth child of Active is Item#N only while all of Active's children are named Item,
		/// which these paths assume.
		/// </summary>
		private static string PathOf(BlocksSelectItem item) => "Canvas/Selection/Active/Item#" + (Actives().IndexOf(item) + 1);

		private static Vector2[] Cells(BlocksSelectItem item) => Enumerable.Range(0, item.m_parentImages.childCount).Select(i => (Vector2)item.m_parentImages.GetChild(i).position).ToArray();

		private static bool Red(BlocksSelectItem item) => item.SelectsData.Color == GridColor.Red;

		// Deals new pieces (as the bomb does) until `pick` finds the one the test needs.
		private BlocksSelectItem Deal(Func<List<BlocksSelectItem>, BlocksSelectItem> pick) {
			BlocksSelectItem item;
			while ((item = pick(Actives())) == null) {
				Select.SetBombMode(true);
				Select.SetBombMode(false);
			}
			// Lets the newly dealt pieces settle before the caller reads their positions.
			Run("wait 0.6");
			return item;
		}

		private BlocksSelectItem DealRed() => Deal(a => a.FirstOrDefault(x => Red(x) && !x.HasCrown));

		[Fact]
		public void Start_ShowsGridThreePiecesAndTheHighScoreFromDisk() {
			Start(42);
			Run("wait 1");
			Assert.NotNull(Obj(CellPath(7, 7)));
			Assert.Equal(3, Actives().Count(x => x.gameObject.activeSelf));
			Assert.Equal("0", Txt("Canvas/Score"));
			Assert.Equal("42", Txt("Canvas/Top/TopBar/HighScore"));
			Assert.False(Shown("Canvas/GameOver"));
		}

		[Fact]
		public void Drag_PreviewsThenPlaces_OrSnapsBack() {
			Start();
			BlocksSelectItem red = DealRed();
			Vector2 target = Obj(CellPath(3, 3)).transform.position, finger = red.transform.position;
			EventSystem.PointerDown(finger);
			// A hand-run drag with no frames, so the CanFill preview can be checked before the
			// release; it stops once the piece is within 2 px of the cell or after 100 moves.
			for (int i = 0; i < 100 && Vector2.Distance(red.transform.position, target) > 2; i++) {
				Vector2 off = target - (Vector2)red.transform.position;
				finger += off.magnitude > 20 ? off * (20 / off.magnitude) : off;
				EventSystem.PointerMove(finger);
			}
			Assert.True(Shown(CellPath(3, 3) + "/CanFill"));
			EventSystem.PointerUp(finger);
			Run("wait 1");
			Assert.True(Filled(3, 3));
			Assert.False(Shown(CellPath(3, 3) + "/CanFill"));
			Assert.Equal("1", Txt("Canvas/Score"));
			Assert.DoesNotContain(red, Actives());

			BlocksSelectItem other = Actives()[0];
			Vector2 home = other.transform.position;
			// A drop 80 px lower does not place the piece: it has left home, is back within 0.5 s,
			// and (3,3) stays the only filled cell.
			Run($"drag {PathOf(other)} 0,-80");
			Assert.NotEqual(home, (Vector2)other.transform.position);
			Run("wait 0.5");
			Assert.Equal(home, (Vector2)other.transform.position);
			Assert.Equal(1, Enumerable.Range(0, 64).Count(i => Filled(i / 8, i % 8)));
		}

		[Fact]
		public void FullRow_ClearsAndScores_AndTheHighScoreRises() {
			Start(5);
			Fill((r, c) => r == 7 && c < 7);
			BlocksSelectItem red = DealRed();
			Run($"drag {PathOf(red)} {CellPath(7, 7)}");
			Assert.Equal("+10", Txt("Canvas/LineScore"));
			Run("wait 1");
			// Seven seeded cells plus the red piece complete row 7: 1 for the cell and 10 for the
			// line make 11, above the saved 5, so the high score follows.
			Assert.Equal("11", Txt("Canvas/Score"));
			Assert.Equal("11", Txt("Canvas/Top/TopBar/HighScore"));
			Assert.DoesNotContain(Enumerable.Range(0, 8), c => Filled(7, c));
		}

		[Fact]
		public void ALineScoresOnce_WhicheverCellOfThePieceCompletesIt() {
			Start();
			Fill((r, c) => r == 5 && c > 0);
			BlocksSelectItem bar = Deal(a => a.FirstOrDefault(x => x.SelectsData.Color == GridColor.Yellow));
			Run($"drag {PathOf(bar)} {CellPath(6, 0)}", "wait 1");
			Assert.True(Filled(6, 0) && Filled(7, 0));
			Assert.False(Filled(5, 0));
			// The bar covers (5,0) to (7,0) and completes row 5 once: 3 cells plus 10 for the line
			// give 13.
			Assert.Equal("13", Txt("Canvas/Score"));
		}

		[Fact]
		public void CrownOnAClearedCell_FliesToTheRotator_AndAddsARotation() {
			Start();
			Fill((r, c) => r == 7 && c < 7, true);
			BlocksSelectItem red = DealRed();
			Run($"drag {PathOf(red)} {CellPath(7, 7)}");
			Assert.True(Shown("Canvas/CrownAnim"));
			Assert.Equal(Obj(CellPath(7, 0)).transform.position, Obj("Canvas/CrownAnim").transform.position);
			Assert.Equal("0", Txt("Canvas/Rotator/Count"));
			Run("wait 1");
			Assert.Equal("1", Txt("Canvas/Rotator/Count"));
			Assert.True(Shown("Canvas/Rotator/Gauge"));
			Assert.False(Shown("Canvas/CrownAnim"));
		}

		[Fact]
		public void TapRotator_ThenTapAPiece_TurnsIt() {
			Start();
			BlocksSelectItem item = Deal(a => a.FirstOrDefault(x => x.SelectsData.Selects.Length > 1));
			// Gives the rotator one charge; tapping the rotator spends it (count 0), and the next
			// tap on a piece of more than one cell turns it.
			Select.OnAddCrown();
			Vector2[] cells = Cells(item);
			Run("tap Canvas/Rotator");
			Assert.Equal("0", Txt("Canvas/Rotator/Count"));
			Run($"tap {PathOf(item)}", "wait 0.5");
			Assert.Equal(1, item.RotationIndex);
			Assert.NotEqual(cells, Cells(item));
		}

		[Fact]
		public void Bomb_ClearsThreeByThreeWhereDropped() {
			Start();
			// Rows 2 to 4 and columns 2 to 5 make twelve cells; a bomb at (3,3) clears the 3×3
			// around it, nine cells scoring 9, and leaves column 5.
			Fill((r, c) => r >= 2 && r <= 4 && c >= 2 && c <= 5);
			Select.SetBombMode(true);
			Run("wait 0.1", $"drag Canvas/Selection/Bomb/Item {CellPath(3, 3)}", "wait 1");
			Assert.DoesNotContain(Enumerable.Range(2, 3), c => Filled(2, c) || Filled(3, c) || Filled(4, c));
			Assert.True(Filled(3, 5));
			Assert.Equal("9", Txt("Canvas/Score"));
			Assert.False(Shown("Canvas/Selection/Bomb"));
			Assert.Equal(3, Actives().Count);
		}

		// Isolated holes on the diagonal and at (0,2): only a 1x1 piece fits.
		private static void FillBut1x1Holes() => Fill((r, c) => r != c && !(r == 0 && c == 2));

		[Fact]
		public void NoPieceFits_GameOver_EndScoreCountsUp_NewBest() {
			Start();
			FillBut1x1Holes();
			// Dealt until exactly one red piece, uncrowned, is on offer, so once it fills (0,2)
			// the game ends; 40 plus 1 for the cell gives 41, a new best with no save file.
			BlocksSelectItem red = Deal(a => a.Count(Red) == 1 ? a.FirstOrDefault(x => Red(x) && !x.HasCrown) : null);
			Game.OnScored(40, Vector2.zero, false);
			Run($"drag {PathOf(red)} {CellPath(0, 2)}");
			Assert.True(Game.IsGameOver);
			Run("wait 1.1");
			Assert.True(Shown("Canvas/GameOver"));
			Assert.Equal("0", Txt("Canvas/GameOver/EndScore"));
			Assert.False(Shown("Canvas/GameOver/NewBest"));
			// The end score is 0 when the screen appears and has counted up to 41 about 2 s later.
			Run("wait 2.1");
			Assert.Equal("41", Txt("Canvas/GameOver/EndScore"));
			Assert.True(Shown("Canvas/GameOver/NewBest"));
		}

		[Fact]
		public void AnUnplaceablePiece_IsFaded_WhileAnotherFits() {
			Start();
			FillBut1x1Holes();
			// Two uncrowned red pieces and one of another colour: after one red fills (0,2) the
			// other still fits a diagonal hole, so play goes on and only the other colours fade to
			// 0.6.
			Deal(a => a.Count(x => Red(x) && !x.HasCrown) >= 2 && a.Any(x => !Red(x)) ? a[0] : null);
			List<BlocksSelectItem> actives = Actives();
			BlocksSelectItem red = actives.First(x => Red(x) && !x.HasCrown);
			Run($"drag {PathOf(red)} {CellPath(0, 2)}", "wait 0.1");
			Assert.False(Game.IsGameOver);
			foreach (BlocksSelectItem item in actives.Where(x => x != red)) {
				float alpha = item.FirstChildRectTransform.GetComponent<Image>().color.a;
				Assert.Equal(Red(item) ? 1f : 0.6f, alpha, 3);
			}
		}

		[Fact]
		public void RestartAndHome_SaveThenLoadTheScene() {
			Start(7);
			// Kept so the test can show that Restart built a new canvas.
			GameObject canvas = Obj("Canvas");
			Game.OnScored(20, Vector2.zero, false);
			Obj("Canvas").GetComponent<CScreenManager>().ShowScreen(Constants.ScreenGameOver, true);
			Run("tap Canvas/GameOver/Restart", "wait 0.1");
			Assert.Equal(20, SavedHigh());
			Assert.NotSame(canvas, Obj("Canvas"));
			Assert.Equal("0", Txt("Canvas/Score"));
			Assert.Equal("20", Txt("Canvas/Top/TopBar/HighScore"));
			Assert.False(Shown("Canvas/GameOver"));

			Game.OnScored(30, Vector2.zero, false);
			Obj("Canvas").GetComponent<CScreenManager>().ShowScreen(Constants.ScreenGameOver, true);
			Run("tap Canvas/GameOver/Home");
			Assert.Equal(30, SavedHigh());
		}

		[Fact]
		public void HighScore_IsReadBackFromDisk_ByANewGame() {
			Start();
			Game.OnScored(25, Vector2.zero, false);
			Obj("Canvas").GetComponent<CScreenManager>().ShowScreen(Constants.ScreenGameOver, true);
			Run("tap Canvas/GameOver/Home");
			// No high is written this time, so 25 can only come from what Home saved.
			Start();
			Assert.Equal("25", Txt("Canvas/Top/TopBar/HighScore"));
		}

		[Fact]
		public void NarrowCanvas_MovesTheTopBarBelowTheNotch() {
			Start(-1, 1080, 2340);
			// A 1080×2340 screen is narrower than the design shape, so the canvas is narrowed and
			// the top bar moves 50 down with TopBlack shown; the test only bounds the width below
			// 530.
			Assert.True(((RectTransform)Obj("Canvas").transform).sizeDelta.x < 530f);
			Assert.Equal(-50f, ((RectTransform)Obj("Canvas/Top/TopBar").transform).anchoredPosition.y);
			Assert.True(Shown("Canvas/Top/TopBar/TopBlack"));
		}
	}
}
