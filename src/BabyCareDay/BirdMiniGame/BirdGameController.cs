/*
 * Runs the bird mini-game. It wires up the tap areas, the obstacle pool and the bird. Each frame
 * it scrolls two background strips, spawns and moves obstacles, tests the bird for hits and counts
 * a timer down from 45. Layout waits for the first update, which reads the canvas size and gives
 * three column positions to both the bird and the obstacles. A plane hit costs a life and any
 * other hit adds 10 points. The game ends when the timer reaches 0 or lives drop below 0: the
 * score appears on the panel and updates stop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Norvelix;
using Norvelix.Audio;
using Norvelix.Chrono;
using Norvelix.Core;
using Norvelix.Pretend;
using Norvelix.Tween;

namespace Dravatia.BabyCareDay.BirdMiniGame
{
	public class BirdGameController : PtdComponentActive, IUpdateableComponent
	{
		public Bird m_bird;
		public ObstacleController m_obstacleController;

		public List<BirdTap> m_birdTap = new List<BirdTap>();
		public MinigamePanel m_panel;

		public RectTransform m_bg1;
		public RectTransform m_bg2;

		public List<GameObject> m_lives = new List<GameObject>();

		public Text m_scoreText;
		public Text m_timerText;

		private SfxManager m_sfxManager;

		private CTweenChainer m_tweener;
		private RectTransform m_rectTransform;
		private Timer m_timerCountdown;

		private bool m_isGameOver;

		private float m_canvasWidth;
		private float m_canvasHeight;

		private int m_score;
		private int m_timer;
		private int m_live;

		private const string m_tweenBG = "tw_bg";
		private const float m_bgHeight = 1136;
		private const float m_bgSpeed = 40;
		private const int m_gameCountdown = 45;

		private List<float> m_colX = new List<float>();

		/// <summary>
		/// Plays the warning sound twice; the second call passes 0.1 instead of 0 as its third
		/// argument.
		/// </summary>
		public void OnShowWarning()
		{
			m_sfxManager.PlaySound("warning", 1, 0, false);
			m_sfxManager.PlaySound("warning", 1, 0.1f, false);
		}

		public override void InitComponent(ISceneStarter sceneStarter, IGameController gameController)
        {
            base.InitComponent(sceneStarter, gameController);

			m_sfxManager = sceneStarter.Engine.GetSystem<AudioSystem>().GetManager<SfxManager>();

			m_tweener = new CTweenChainer();
			m_tweener.Add(gameObject, true);

			m_tweener.PlayExistingTween(new string[] { m_tweenBG }, () => {
			});

			m_rectTransform = GetComponent<RectTransform>();
			// -1 marks the canvas size as unread, so the first UpdateComponent reads it and lays
			// out the columns exactly once.
			m_canvasWidth = -1f;
			m_canvasHeight = -1f;

			for (int i = 0; i < m_birdTap.Count; i++)
			{
				m_birdTap[i].InitTapArea(this);
			}
			
			m_obstacleController.InitObstacleController(this);
			m_bird.InitBird(this);

			SetScore(0);
			SetTimer(m_gameCountdown);
			m_isGameOver = false;
			m_timerCountdown = new Timer(1);

			//Live
			m_live = 3;
		}
			
		public void OnTap(bool isMoveRight)
		{
			m_bird.Move(isMoveRight);
		}

		public void OnHitObstacle(int type)
		{
			if (type == ObstacleController.m_obsTypePlane1
				|| type == ObstacleController.m_obsTypePlane2)
			{
				SetLive(m_live - 1);
				m_sfxManager.PlaySound("hit_plane", 1, 0, false);
			}
			else
			{
				SetScore(m_score + 10);
				m_sfxManager.PlaySound("hit_item", 1, 0, false);
			}
		}

		public void OnBirdMove()
		{
			m_sfxManager.PlaySound("bird_move", 1, 0, false);
		}

		public void UpdateComponent(float dt)
		{
			if (m_isGameOver)
			{
				return;
			}

			UpdateBG(dt);
			m_obstacleController.UpdateObstacleController(dt);
			m_bird.UpdateBird(dt, m_obstacleController.GetObstacles());
			m_tweener.Update(dt);

			if (m_canvasWidth <= -1)
			{
				m_canvasWidth = m_rectTransform.Width();
				m_canvasHeight = m_rectTransform.Height();

				// Columns sit a third of the width left of centre, at centre and right of centre;
				// for example, width 640 gives -213.3, 0 and 213.3.
				float colX = m_canvasWidth / 3;
				m_colX.Add(-colX);
				m_colX.Add(0);
				m_colX.Add(colX);

				m_bird.EnterScene(m_colX, m_canvasHeight);
				m_obstacleController.SetColPosition(m_colX, m_canvasHeight);
			}

			// Each time UpdateTimer returns false, the display drops by one and a fresh Timer(1)
			// replaces the old one.
			if (m_timerCountdown != null && !m_timerCountdown.UpdateTimer(dt))
			{
				SetTimer(m_timer - 1);
				if (m_timer == 0)
				{
					m_panel.Show(m_score.ToString());
					m_isGameOver = true;
				}
				m_timerCountdown = new Timer(1);
			}
		}

		/// <summary>
		/// Moves a strip that is at or below -1136 up to +1136; Y is rounded before the comparison.
		/// </summary>
		private void CheckBGPosition(RectTransform bg)
		{
			int posY = Mathf.RoundToInt(bg.Y());
			if (posY <= -m_bgHeight)
			{
				bg.SetY(m_bgHeight);
			}
		}

		private void UpdateBG(float dt)
		{
			// Both strips move down at 40 units per unit of dt. When bg1 would reach -1136, both
			// snap back to 0 and 1136 so the pair repeats.
			float move = m_bgSpeed * dt;
			if (m_bg1.Y() - move <= -m_bgHeight)
			{
				m_bg1.SetY(0);
				m_bg2.SetY(m_bgHeight);
			}
			else
			{
				m_bg1.SetY(m_bg1.Y() - move);
				m_bg2.SetY(m_bg2.Y() - move);
			}
		}

		private void SetScore(int score)
		{
			m_score = score;
			m_scoreText.text = m_score.ToString();
		}

		private void SetTimer(int timer)
		{
			m_timer = timer;
			m_timerText.text = m_timer.ToString();
		}

		private void SetLive(int live)
		{
			m_live = live;
			if (m_live < 0)
			{
				//GameOver
				m_panel.Show(m_score.ToString());
				m_isGameOver = true;
			}
			else
			{
				m_lives[m_live].SetActive(false);
			}
		}
	}
}
