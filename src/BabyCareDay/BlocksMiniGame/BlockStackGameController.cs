/*
 * Runs the block-stacking minigame: it pools the blocks, updates the machine and every block each
 * frame, and keeps the score and a countdown. The first update reads the canvas size, sets the
 * machine's range and hands it a block; after that, the machine asks for a new block at each empty
 * turn. A tap releases the carried block toward the current top block. A landing adds 10 points,
 * makes that block the new top and shifts every stacked block and both backgrounds up. When the
 * countdown reaches zero, the result panel shows the score and updates stop.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvelix.Pretend;
using UnityEngine.UI;

namespace Dravatia.BabyCareDay.BlocksMiniGame {
	public class BlockStackGameController : PtdComponentActive, IUpdateableComponent {
		// reference
		public Block				m_blockTemplate;
		public BlockStackTap		m_tapArea;
		public BlockMachine			m_machine;

		public MinigamePanel		m_panel;

		public RectTransform		m_blockStackArea;
		public RectTransform		m_bg1;
		public RectTransform		m_bg2;
		public RectTransform		m_floor;

		public Text					m_scoreText;
		public Text					m_timerText;

		// private
		private Norvelix.Audio.SfxManager		m_sfxManager;
		private Norvelix.Tween.CTweenChainer	m_tweener;
		private RectTransform					m_rectTransform;

		private Norvelix.Chrono.Timer			m_timerCountdown;

		private List<Block>				m_blocks = new List<Block>();
		/// <summary>
		/// Indices of blocks in the tower, bottom first; each landing appends one, and MovingUp
		/// moves all of them.
		/// </summary>
		private List<int>				m_blocksStacked = new List<int>();
		/// <summary>
		/// Index of the block that a released block must land on.
		/// </summary>
		private int						m_topBlock;

		private bool		m_isGameOver;

		private bool		m_isMovingUp;

		private float		m_canvasWidth;
		private float		m_canvasHeight;

		private int			m_score;
		private int			m_timer;

		private const string		m_tweenMoveUp = "tw_moveup";

		private const float			m_bgHeight = 1136.0f;
		private const int			m_maxBlock = 40;
		private const int			m_gameCountdown = 60;

		public void OnTap() {
			if (m_machine.IsOnScreen()) {
				if (m_machine.BlockCarried() > -1) {
					// The block is released toward the top block's rect, which the falling block
					// checks for collision.
					m_blocks[m_machine.BlockCarried()].OnRelease(m_blockStackArea, m_blocks[m_topBlock].GetComponent<RectTransform>());
				}
				m_machine.OnTap();
			}
		}

		public void OnStackDone(int blockIndex) {
			m_sfxManager.PlaySound("stack", 1, 0.0f, false, null);
			SetScore(m_score + 10);
			// The landed block becomes the target for the next release.
			m_topBlock = blockIndex;
			m_blocksStacked.Add(m_topBlock);
			MovingUp();
		}

		public void MachineRequestBlock() {
			AddBlockToMachine();
		}

		public void OnAnimatedMachine() {
			m_sfxManager.PlaySound("fall", 1, 0.0f, false, null);
		}

		public void OnBlockBounce() {
			m_sfxManager.PlaySound("bounce", 1, 0.0f, false, null);
		}

		public override void InitComponent(Norvelix.Core.ISceneStarter sceneStarter, IGameController gameController) {
			base.InitComponent(sceneStarter, gameController);

			m_sfxManager = sceneStarter.Engine.GetSystem<Norvelix.Audio.AudioSystem>().GetManager<Norvelix.Audio.SfxManager>();
			m_tweener = new Norvelix.Tween.CTweenChainer();
			m_tweener.Add(gameObject, true);
			m_tapArea.InitTapArea(this);

			m_isMovingUp = false;
			m_rectTransform = GetComponent<RectTransform>();
			m_canvasWidth = -1.0f;
			m_canvasHeight = -1.0f;

			for (int i = 0; i < m_maxBlock; i++) {
				Block block = null;

				// The template itself becomes block 0, so the pool holds exactly m_maxBlock
				// blocks.
				if (i == 0) {
					block = m_blockTemplate;
				}
				else {
					block = Instantiate(m_blockTemplate);
					block.gameObject.name = "Block" + i.ToString();
					block.transform.SetParent(transform, false);
				}

				block.InitBlock(this, i);
				m_blocks.Add(block);
			}

			m_machine.InitMachine(this);

			m_topBlock = 0;
			// Block 0 is shown at the origin as the base of the tower.
			m_blocks[m_topBlock].SetPos(0.0f, 0.0f);
			m_blocks[m_topBlock].ShowBlock();
			m_blocksStacked.Add(m_topBlock);

			SetScore(0);
			SetTimer(m_gameCountdown);

			m_isGameOver = false;
			m_timerCountdown = new Norvelix.Chrono.Timer(1);
		}

		public void UpdateComponent(float dt) {
			if (m_isGameOver) {
				return;
			}

			m_tweener.Update(dt);
			m_machine.UpdateMachine(dt);

			for (int i = 0; i < m_blocks.Count; i++) {
				m_blocks[i].UpdateBlock(dt);
			}

			// -1 marks the canvas size as not yet read; the first update reads it, sets the
			// machine's range and gives it the first block.
			if (m_canvasWidth <= -1.0f) {
				m_canvasWidth = m_rectTransform.Width();
				m_canvasHeight = m_rectTransform.Height();
				m_machine.InitMachineMaxMovement(m_canvasWidth);
				AddBlockToMachine();
			}

			// A 1-unit timer is recreated on each expiry, so the 60 starting ticks end the game
			// after 60 expiries.
			if (m_timerCountdown != null && !m_timerCountdown.UpdateTimer(dt)) {
				SetTimer(m_timer - 1);
				if (m_timer == 0) {
					m_panel.Show(m_score.ToString());
					m_isGameOver = true;
				}
				m_timerCountdown = new Norvelix.Chrono.Timer(1);
			}
		}

		private void MovingUp() {
			// A landing during a move-up pass does not start a second pass, so its blocks are not
			// shifted again for it.
			if (m_isMovingUp) {
				return;
			}

			m_isMovingUp = true;
			m_tweener.PlayExistingTween(new string[] { m_tweenMoveUp }, delegate {
				CheckBGPosition(m_bg1);
				CheckBGPosition(m_bg2);
				m_isMovingUp = false;
			});

			for (int i = 0; i < m_blocksStacked.Count; i++) {
				m_blocks[m_blocksStacked[i]].MovingUp(m_blocksStacked[i]);
			}
		}

		private void CheckBGPosition(RectTransform bg) {
			int y = Mathf.RoundToInt(bg.Y());
			// A background scrolled to -1136 or lower wraps to +1136, so the two backgrounds take
			// turns above each other.
			if (y <= -m_bgHeight) {
				bg.SetY(m_bgHeight);
			}
		}

		private int GetNextBlock() {
			for (int i = 0; i < m_blocks.Count; i++) {
				if (!m_blocks[i].gameObject.activeSelf) {
					return i;
				}
			}
			// -1 when all 40 blocks are active; AddBlockToMachine then hands nothing over, and the
			// machine asks again at its next empty turn.
			return -1;
		}

		private void AddBlockToMachine() {
			int blockIndex = GetNextBlock();
			if (blockIndex > -1) {
				m_blocks[blockIndex].ToMachine(m_machine, m_canvasHeight);
				m_machine.AddBlock(blockIndex);
			}
		}

		private void SetScore(int score) {
			m_score = score;
			m_scoreText.text = m_score.ToString();
		}

		private void SetTimer(int timer) {
			m_timer = timer;
			m_timerText.text = m_timer.ToString();
		}
	}

}
