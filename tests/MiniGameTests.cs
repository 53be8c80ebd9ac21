/*
 * Scene-level tests for the bird and stack mini-games, driven by Commands script lines such as tap
 * and wait, with their output discarded. Helpers look objects up by hierarchy path and read their
 * label text, active state or anchored position. Bird tests start the scene and then show obstacle
 * 19 just above the bird, so a chosen item hits it within a short wait; they then read the score,
 * lives and end panel. Stack tests time taps against the moving machine and check block positions,
 * score and timer.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Dravatia.BabyCareDay.BirdMiniGame;
using Example;
using Xunit;

namespace Tests {
	public class MiniGameTests {
		private readonly Commands m_commands = new Commands(TextWriter.Null);

		private void Run(params string[] lines) {
			foreach (string line in lines) {
				m_commands.Run(line);
			}
		}

		private static string Text(string path) {
			return Commands.Find(path).GetComponent<Text>().text;
		}

		private static bool Shown(string path) {
			GameObject go = Commands.Find(path);
			// Null-safe, and uses activeInHierarchy, so an object under a hidden parent counts as
			// not shown.
			return go != null && go.activeInHierarchy;
		}

		private static Vector2 Pos(string path) {
			return ((RectTransform)Commands.Find(path).transform).anchoredPosition;
		}

		// The bird has flown in; the random items need over 6 s to reach it.
		private BirdGameController StartBird() {
			Scenes.Start("bird");
			Run("wait 2.2");
			return Commands.Find("Canvas/Game").GetComponent<BirdGameController>();
		}

		// An item appears just above the bird.
		private void Drop(BirdGameController game, int type, string wait) {
			Vector2 bird = Pos("Canvas/Game/Bird");
			game.m_obstacleController.GetObstacles()[19].Show(bird.x, bird.y + 60, 1, type, game.m_obstacleController.m_sprite[type]);
			Run("wait " + wait);
		}

		[Fact]
		public void BirdTapsMoveBetweenLanes() {
			StartBird();
			Run("tap Canvas/Game/Right", "wait 0.6");
			// One right tap moves one lane of 640/3 px. In the next line the first right tap, made
			// from the right lane, must be ignored: otherwise the two left taps would end at x 0
			// rather than -640/3.
			Assert.Equal(640 / 3f, Pos("Canvas/Game/Bird").x, 1);
			Run("tap Canvas/Game/Right", "tap Canvas/Game/Left", "tap Canvas/Game/Left", "wait 0.6");
			Assert.Equal(-640 / 3f, Pos("Canvas/Game/Bird").x, 1);
		}

		[Fact]
		public void BirdItemScores() {
			Drop(StartBird(), ObstacleController.m_obsTypeCake, "0.3");
			Assert.Equal("10", Text("Canvas/Game/Score"));
			Assert.False(Shown("Canvas/Game/Obstacles/Obstacle19"));
			Assert.True(Shown("Canvas/Game/Life3"));
		}

		[Fact]
		public void BirdPlaneTakesLife() {
			Drop(StartBird(), ObstacleController.m_obsTypePlane1, "0.3");
			Assert.Equal("0", Text("Canvas/Game/Score"));
			Assert.False(Shown("Canvas/Game/Life3"));
			Assert.True(Shown("Canvas/Game/Life2"));
		}

		[Fact]
		public void BirdEndsAfterFourHits() {
			BirdGameController game = StartBird();
			Drop(game, ObstacleController.m_obsTypeCoin, "0.3");
			// The panel must stay hidden before each of the four hits and appear only after the
			// fourth, still showing the coin's score of 10.
			for (int i = 0; i < 4; i++) {
				Assert.False(Shown("Canvas/Panel"));
				Drop(game, ObstacleController.m_obsTypePlane2, "0.7");
			}
			Assert.False(Shown("Canvas/Game/Life1"));
			Assert.True(Shown("Canvas/Panel"));
			Assert.Equal("10", Text("Canvas/Panel/Score"));
		}

		[Fact]
		public void BirdEndsAfter45Seconds() {
			BirdGameController game = StartBird();
			Drop(game, ObstacleController.m_obsTypeIce, "0.3");
			// The sky is cleared every second, so that no random item reaches the bird.
			for (int i = 0; i < 43; i++) {
				Assert.False(Shown("Canvas/Panel"));
				game.m_obstacleController.GetObstacles().ForEach(o => o.Reset());
				Run("wait 1");
			}
			Assert.Equal("0", Text("Canvas/Game/Timer"));
			Assert.True(Shown("Canvas/Panel"));
			Assert.Equal("10", Text("Canvas/Panel/Score"));
		}

		// The machine starts at x -470 going right at 300 px/s: it is at -110 after 1.2 s, at -20 after 1.5 s,
		// and back at 0 after 4.7 s with the next block; the tower's top block is at 0, 120 wide.
		[Fact]
		public void StackDropStacksAndScores() {
			Scenes.Start("stack");
			Run("wait 1.5", "tap Canvas/Tap", "wait 1.5");
			Assert.Equal("10", Text("Canvas/Game/Score"));
			Assert.Equal(new Vector2(-20, 0), Pos("Canvas/StackArea/Block1"));
		}

		[Fact]
		public void StackDropBouncesOff() {
			Scenes.Start("stack");
			Run("wait 1.2", "tap Canvas/Tap", "wait 0.8");
			// Tapped at x -110, the block misses the top block and keeps moving left as it falls.
			// It is then hidden, and the base block stays at zero.
			Assert.True(Pos("Canvas/StackArea/Block1").x < -110);
			Run("wait 2.5");
			Assert.False(Shown("Canvas/StackArea/Block1"));
			Assert.Equal("0", Text("Canvas/Game/Score"));
			Assert.Equal(Vector2.zero, Pos("Canvas/StackArea/Block"));
		}

		[Fact]
		public void StackTowerMovesUp() {
			Scenes.Start("stack");
			Run("wait 1.5", "tap Canvas/Tap", "wait 3.2", "tap Canvas/Tap", "wait 1.5");
			Assert.Equal("20", Text("Canvas/Game/Score"));
			// Each stacked block shifts the tower down by 100, so after two the base sits at -200
			// and the background has moved with it.
			Assert.Equal(0, Pos("Canvas/StackArea/Block2").y);
			Assert.Equal(-100, Pos("Canvas/StackArea/Block1").y);
			Assert.Equal(-200, Pos("Canvas/StackArea/Block").y);
			Assert.Equal(-200, Pos("Canvas/Game/BG1").y);
			Assert.Equal(-350, Pos("Canvas/Game/Floor").y);
		}

		[Fact]
		public void StackEndsAfter60Seconds() {
			Scenes.Start("stack");
			// 1.5 + 58 = 59.5 s leaves the panel hidden; one more second passes 60 s.
			Run("wait 1.5", "tap Canvas/Tap", "wait 58");
			Assert.False(Shown("Canvas/Panel"));
			Run("wait 1");
			Assert.Equal("0", Text("Canvas/Game/Timer"));
			Assert.True(Shown("Canvas/Panel"));
			Assert.Equal("10", Text("Canvas/Panel/Score"));
		}
	}
}
