/*
 * Controls the player's bird. It flies in from below, then hops between column positions on taps,
 * and each frame checks for overlap with the active obstacles. A plane hit starts a blinking
 * tween, during which further plane hits are ignored; any other hit plays a point tween. Every hit
 * deactivates the obstacle and reports its type to the game controller, which keeps the score.
 */
using UnityEngine;
using Norvelix;
using Norvelix.Tween;
using Dravatia.BabyCareDay.BirdMiniGame;
using System.Collections.Generic;

namespace Dravatia.BabyCareDay.BirdMiniGame
{
	public class Bird : MonoBehaviour
	{
		private CTweenChainer m_tweener;
		private RectTransform m_rectTransform;

		private BirdGameController m_controller;
		/// <summary>
		/// Starts at 1, the middle of the three column positions the controller later passes to
		/// EnterScene.
		/// </summary>
		private int m_currentCol;
		private float m_moveTarget;

		private const string m_tweenBird = "tw_bird";
		private const string m_tweenMove = "tw_move";
		private const string m_tweenHit = "tw_hit";
		private const string m_tweenPoint = "tw_point";
		private const string m_tweenEnter = "tw_enter";
		private const string m_tweenRotateRight = "tw_rotateright";
		private const string m_tweenRotateLeft = "tw_rotateleft";

		private bool m_isEnterScene;
		private bool m_isBlinking;

		private List<float> m_colX = new List<float>();

		// Use this for initialization
		public void InitBird(BirdGameController controller)
		{
			m_controller = controller;

			m_tweener = new CTweenChainer();
			m_tweener.Add(gameObject, true);

			m_tweener.PlayExistingTween(new string[] { m_tweenBird }, () => {
			});

			m_rectTransform = GetComponent<RectTransform>();

			m_currentCol = 1;
		}
			
		// Update is called once per frame
		public void UpdateBird (float dt, List<Obstacle> obstacles)
		{
			m_tweener.Update(dt);

			for (int i = 0; i < obstacles.Count; i++)
			{
				if (obstacles[i].gameObject.activeSelf && m_rectTransform.Intersects(obstacles[i].GetRectTransform()))
				{
					float diffY = m_rectTransform.Y() - obstacles[i].GetRectTransform().Y();
					float diffX = m_rectTransform.X() - obstacles[i].GetRectTransform().X();

					// Besides the rectangles overlapping, the centres must be under 50 apart
					// horizontally. Vertically they must be under 150 apart when the bird is at or
					// below the obstacle, or under 60 apart when it is above.
					if (Mathf.Abs(diffX) < 50)
					{
						if (m_rectTransform.Y() <= obstacles[i].GetRectTransform().Y() && Mathf.Abs(diffY) < 150
							|| m_rectTransform.Y() > obstacles[i].GetRectTransform().Y() && Mathf.Abs(diffY) < 60)
						{
							int type = obstacles[i].GetObjectType();
							if (ObstacleController.IsPlaneObstacle(type) && m_isBlinking)
							{
								continue;
							}
							// Reset hides the obstacle, so the same hit cannot be counted again on
							// the next frame.
							obstacles[i].Reset();
							m_controller.OnHitObstacle(type);
							if (ObstacleController.IsPlaneObstacle(type))
							{
								Damaged();
							}
							else
							{
								GotPoint();
							}
						}
					}
				}
			}
		}

		public void Move(bool isMoveRight)
		{
			// Taps are ignored until the entry tween finishes. Before EnterScene m_colX is empty,
			// so the bounds check below also rejects every move.
			if (m_isEnterScene)
			{
				return;
			}

			int deltaCol = (isMoveRight ? 1 : -1);
			int newCol = m_currentCol + deltaCol;
			if (newCol < 0 || newCol > m_colX.Count - 1)
			{
				return;
			}
			m_currentCol = newCol;
			m_moveTarget = m_colX[m_currentCol];

			HashSet<ITween> moving = new HashSet<ITween>();
			moving.Add(new CTweenMove(m_tweenMove, gameObject, new Vector2(m_moveTarget, m_rectTransform.Y()), 0.5f, Easing.OutQuart, TargetType.RectTransform));
			// Stopping the running move first lets a quick second tap retarget the bird mid-flight
			// toward the new column over 0.5.
			m_tweener.StopTween(m_tweenMove);
			m_tweener.PlayOnly(moving, () => {
			});

			m_tweener.StopTween(m_tweenRotateRight);
			m_tweener.StopTween(m_tweenRotateLeft);
			if (isMoveRight)
			{
				m_tweener.PlayExistingTween(new string[] { m_tweenRotateRight }, () => {
				});
			}
			else
			{
				m_tweener.PlayExistingTween(new string[] { m_tweenRotateLeft }, () => {
				});
			}

			m_controller.OnBirdMove();
		}

		public void EnterScene(List<float> colPosition, float canvasHeight)
		{
			m_isEnterScene = true;

			m_colX = colPosition;
			// The bird ends 250 units above the canvas bottom; for example, height 1136 gives -568
			// + 250 = -318.
			float posY = -(canvasHeight * 0.5f) + 250;
			HashSet<ITween> moving = new HashSet<ITween>();
			moving.Add(new CTweenMove(m_tweenEnter, gameObject, new Vector2(m_rectTransform.X(), posY), 2f, Easing.OutQuart, TargetType.RectTransform));
			m_tweener.StopTween(m_tweenMove);
			m_tweener.PlayOnly(moving, () => {
				m_isEnterScene = false;
			});
		}

		/// <summary>
		/// m_isBlinking stays true until the hit tween completes, and UpdateBird checks it to skip
		/// plane hits.
		/// </summary>
		private void Damaged()
		{
			m_isBlinking = true;
			m_tweener.PlayExistingTween(new string[] { m_tweenHit }, () => {
				m_isBlinking = false;
			});
		}

		private void GotPoint()
		{
			m_tweener.PlayExistingTween(new string[] { m_tweenPoint }, () => {
			});
		}
	}
}
