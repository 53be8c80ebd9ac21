/*
 * One confetti piece that falls at a random speed, spins, and drifts sideways toward randomly
 * chosen X targets. InitConfetti must run once before anything else, because it caches the rect,
 * the random source and the area, then hides and places the piece. Each frame UpdateConfetti moves
 * it, and once it falls below the area's bottom edge, Reset respawns it above the top.
 */
using UnityEngine;
using System;
using Norvelix;

namespace Dravatia.BabyCareDay
{
	public class ShopConfetti : MonoBehaviour
	{
		private RectTransform m_rectTransform;
		private RectTransform m_area;
		private System.Random m_rand;

		private float m_speed;
		private float m_speedX;
		private float m_speedR;
		private float m_targetX;

		public void InitConfetti(RectTransform area)
		{
			m_rectTransform = GetComponent<RectTransform> ();
			m_rand = Norvelix.MathExtensions.GetRandom();
			m_area = area;
			gameObject.SetActive (false);
			Reset ();
		}

		public void UpdateConfetti(float dt)
		{
			float distY = m_speed * dt;
			m_rectTransform.SetY (m_rectTransform.Y() - distY);

			float curRot = m_speedR * dt;
			m_rectTransform.SetRotation (m_rectTransform.Rotation () + curRot);

			float distX = m_speedX * dt;
			float curX = m_rectTransform.X ();
			// The branch follows the drift direction; passing the target snaps X onto it and picks
			// a new target, so the drift zigzags.
			if (distX <= 0) {
				if (curX + distX < m_targetX) {
					m_rectTransform.SetX (m_targetX);
					SetXTargetAndSpeed ();
				} else {
					m_rectTransform.SetX (curX + distX);
				}
			} else {
				if (curX + distX > m_targetX) {
					m_rectTransform.SetX (m_targetX);
					SetXTargetAndSpeed ();
				} else {
					m_rectTransform.SetX (curX + distX);
				}
			}

			// Positions are taken relative to the area's centre, so this means 30 units below the
			// bottom edge.
			if(m_rectTransform.Y() < -m_area.Height()*.5f - 30){
				Reset ();
			}
		}

		public void Reset()
		{
			int width = Mathf.RoundToInt (m_area.Width()*.5f);
			// Random.Next excludes its upper bound, so X is 0..width-1, and the Next(1,3) coin
			// flip (1 or 2) puts it on either side of the centre.
			float posX = m_rand.Next (0, width);
			if(m_rand.Next(1,3) == 1){
				m_rectTransform.SetX (-posX);
			}else{
				m_rectTransform.SetX (posX);
			}

			// Y runs from height/2+30 up to height/2+height-1, which keeps the respawn above the
			// visible area.
			float posY = m_rand.Next (30, Mathf.RoundToInt(m_area.Height()));
			int height = Mathf.RoundToInt (m_area.Height ()*.5f);
			m_rectTransform.SetY (height + posY);
			m_speed = m_rand.Next (70, 400);
			m_speedR = m_rand.Next (100, 200);
			if(m_rand.Next(1,3) == 1){
				m_speedR = -m_speedR;
			}
			m_rectTransform.SetRotation (0);
			SetXTargetAndSpeed ();
		}

		private void SetXTargetAndSpeed()
		{
			m_targetX = m_rand.Next (300, 600);
			m_speedX = m_rand.Next (20, 50);
			if(m_rand.Next(1,3) == 1){
				m_targetX = -m_targetX;
				m_speedX = -m_speedX;
			}
			// The target is an offset from the current X: at X 100 with offset -450 the target is
			// -350, reached at 20–49 units per second.
			m_targetX = m_rectTransform.X () + m_targetX;
		}
	}

}
