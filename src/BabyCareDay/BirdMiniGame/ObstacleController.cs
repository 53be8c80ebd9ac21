/*
 * Owns a pool of 20 obstacles and spawns them per column on random timers. Each column waits a
 * random 3 to 7, then shows the first hidden obstacle above the canvas top with a random type and
 * that type's sprite. Spawning starts only after SetColPosition, which creates one timer slot per
 * column and tells every obstacle where the bottom is. Warnings raised by obstacles are forwarded
 * to the game controller.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix;
using Norvelix.Chrono;

namespace Dravatia.BabyCareDay.BirdMiniGame{

	public class ObstacleController : MonoBehaviour
	{
		public List<Sprite> m_sprite = new List<Sprite>();

		public Obstacle m_obstacleTemplate;

		private List<Obstacle> m_obstacles = new List<Obstacle>();

		private BirdGameController m_controller;

		private System.Random m_rand;
		private float m_appearY;
		private List<Timer> m_timerCol = new List<Timer>();

		//Max items
		private const int m_maxObstacle = 20;

		private List<float> m_colX = new List<float>();

		public const int m_obsTypeCoin = 0;
		public const int m_obsTypeCake = 1;
		public const int m_obsTypeIce = 2;
		public const int m_obsTypeWind = 3;
		public const int m_obsTypePlane1 = 4;
		public const int m_obsTypePlane2 = 5;

		public static bool IsPlaneObstacle(int type)
		{
			return type == m_obsTypePlane1 || type == m_obsTypePlane2;
		}

		public void InitObstacleController(BirdGameController controller)
		{
			m_controller = controller;
			m_rand = MathExtensions.GetRandom();
			for (int i = 0; i < m_maxObstacle; i++)
			{
				Obstacle obstacle = null;
				if (i == 0)
				{
					obstacle = m_obstacleTemplate;
				}
				else
				{
					obstacle = GameObject.Instantiate(m_obstacleTemplate);
					obstacle.gameObject.name = "Obstacle" + i.ToString();
					obstacle.transform.SetParent(transform, false);
				}
				obstacle.InitObstacle(this, i);
				m_obstacles.Add(obstacle);
			}
		}

		public void UpdateObstacleController(float dt)
		{
			// A null slot gets a new timer that frame, and an expired one is cleared, so each
			// column spawns at most once per cycle. The timer restarts even when no obstacle is
			// free.
			for (int i = 0; i < m_timerCol.Count; i++)
			{
				if (m_timerCol[i] == null)
				{
					m_timerCol[i] = new Timer(m_rand.Next(3, 8));
				}
				else if (!m_timerCol[i].UpdateTimer(dt))
				{
					//reset timer
					m_timerCol[i] = null;

					//random an Obstacle
					int index = GetNextObstacle();
					if (index > -1)
					{
						// Adds 100 to 480, in steps of 20, above half the canvas height; for
						// example, height 1136 gives a start Y of 668 to 1048.
						int py = 100 + m_rand.Next(0, m_maxObstacle) * m_maxObstacle;
						int type = RandomType();
						// m_sprite is indexed by type, so it needs an entry for each type from 0
						// to 5.
						m_obstacles[index].Show(m_colX[i], m_appearY + py, i, type, m_sprite[type]);
					}
				}
			}

			for (int i = 0; i < m_obstacles.Count; i++)
			{
				m_obstacles[i].UpdateObstacle(dt);
			}
		}

		public void SetColPosition(List<float> colPosition, float canvasHeight)
		{
			m_colX = colPosition;
			m_appearY = canvasHeight * 0.5f;
			for (int i = 0; i < m_colX.Count; i++)
			{
				m_timerCol.Add(null);
			}

			for (int i = 0; i < m_obstacles.Count; i++)
			{
				m_obstacles[i].SetBottomScreen(canvasHeight);
			}
		}

		public List<Obstacle> GetObstacles()
		{
			return m_obstacles;
		}

		public void OnShowWarning()
		{
			m_controller.OnShowWarning();
		}
		
		private int GetNextObstacle()
		{
			for (int i = 0; i < m_obstacles.Count; i++)
			{
				if (!m_obstacles[i].gameObject.activeSelf)
				{
					return i;
				}
			}
			return -1;
		}

		private int RandomType()
		{
			// Values 0 to 15 give plane1 (16%) and 16 to 29 give plane2 (14%). The rest pick types
			// 0 to 3 uniformly, 17.5% each.
			int rand = m_rand.Next(0, 100);
			int type = 1;
			if (rand <= 15)
			{
				type = m_obsTypePlane1;
			}
			else if (rand < 30)
			{
				type = m_obsTypePlane2;
			}
			else
			{
				type = m_rand.Next(0, 4);
			}
			return type;
		}
	}
}
