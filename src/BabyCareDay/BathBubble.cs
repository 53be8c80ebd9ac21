/*
 * Moves one bubble in UI space. It rises at a random speed while drifting sideways toward a random
 * horizontal target, and picks a new target whenever it reaches the old one. Once it climbs to a
 * random height it resets and hides itself. The controller shows it, and UpdateBubble does nothing
 * while it is hidden.
 */
using UnityEngine;
using System;
using Norvelix;

namespace Dravatia.BabyCareDay{

	public class BathBubble : MonoBehaviour
	{
		private RectTransform m_rectTransform;
		private RectTransform m_area;
		private System.Random m_rand;
		private float m_speed;
		private float m_speedX;

		private float m_targetX;
		private float m_targetY;

		public void InitBubble(RectTransform area)
		{
			// m_area and m_rand must be set before Reset, which reads both.
			m_rectTransform = GetComponent<RectTransform>();

			m_rand = MathExtensions.GetRandom();
			m_area = area;

			gameObject.SetActive(false);
			Reset();
		}

		public void UpdateBubble(float dt)
		{
			if (!IsActive())
			{
				return;
			}

			float move = m_speed * dt;
			m_rectTransform.SetY(m_rectTransform.Y() + move);

			float moveX = m_speedX * dt;
			float x = m_rectTransform.X();
			// In either direction a step that would overshoot the target is clamped to it, and a
			// new target is then picked from the clamped position.
			if (moveX <= 0)
			{
				if ((x + moveX) < m_targetX)
				{
					m_rectTransform.SetX(m_targetX);
					SetXTargetAndSpeed();
				}
				else
				{
					m_rectTransform.SetX(x + moveX);
				}
			}
			else
			{
				if ((x + moveX) > m_targetX)
				{
					m_rectTransform.SetX(m_targetX);
					SetXTargetAndSpeed();
				}
				else
				{
					m_rectTransform.SetX(x + moveX);
				}
			}

			if (m_rectTransform.Y() >= m_targetY)
			{
				Reset();
			}
		}

		public void Reset()
		{
			// Start X lies within half the area width either side of centre, with even odds for
			// each side; for example, width 600 gives 0 to 299 or its negative. Y is 0 on both
			// branches.
			int w = Mathf.RoundToInt(m_area.Width() * 0.5f);
			float x = m_rand.Next(0, w);
			if (m_rand.Next(1, 3) == 1)
			{
				m_rectTransform.SetX(-x);
			}
			else
			{
				m_rectTransform.SetX(x);
			}

			float y = 0f;
			if (m_rand.Next(1, 3) == 1)
			{
				m_rectTransform.SetY(-y);
			}
			else
			{
				m_rectTransform.SetY(y);
			}

			// Rise speed is 30 to 69, and the bubble resets once it reaches a height of 500 to
			// 899.
			m_speed = m_rand.Next(30, 70);
			SetXTargetAndSpeed();

			m_targetY = m_rand.Next(500, 900);

			gameObject.SetActive(false);
		}

		public bool IsActive()
		{
			return gameObject.activeSelf;
		}

		/// <summary>
		/// The new target lies 300 to 599 units left or right of the current X, with a sideways
		/// speed of 20 to 49 pointing the same way.
		/// </summary>
		private void SetXTargetAndSpeed()
		{
			int size = 300;
			m_targetX = m_rand.Next(size, size * 2);
			
			m_speedX = m_rand.Next(20, 50);
			if (m_rand.Next(1, 3) == 1)
			{
				m_targetX = -m_targetX;
				m_speedX = -m_speedX;
			}

			m_targetX = m_rectTransform.X() + m_targetX;
		}
	}
}
