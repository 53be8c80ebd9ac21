/*
 * Drives one pooled falling item. When shown it takes a type and a half-size sprite, falls at 300
 * units per unit of dt, and hides itself once it is 200 units below the canvas bottom. Plane types
 * flash a warning icon once during their fall and notify the controller. Reset moves the item
 * off-screen, hides it and stops its tweens; the bird also calls Reset on a hit.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvelix;
using Norvelix.Tween;

namespace Dravatia.BabyCareDay.BirdMiniGame{
	public class Obstacle : MonoBehaviour
	{
		public Image m_image;
		public GameObject m_warning;
		private ObstacleController m_controller;
		private CTweenChainer m_tweener;
		private RectTransform m_rectTransform;

		private int m_currentCol;
		private int m_type;
		private float m_bottomScreen;

		private bool m_warningShowed;

		private const string m_tweenWarning = "tw_warning";
		private const string m_tweenCoin = "tw_coin";
		private const float m_speed = 300;

		public void InitObstacle(ObstacleController controller, int index)
		{
			m_controller = controller;
			m_tweener = new CTweenChainer();
			m_tweener.Add(gameObject, true);

			m_rectTransform = GetComponent<RectTransform>();
			// The root rect is sized to the image, so the bird's overlap test uses the sprite's
			// bounds.
			m_rectTransform.SetWidth(m_image.GetComponent<RectTransform>().Width());
			m_rectTransform.SetHeight(m_image.GetComponent<RectTransform>().Height());

			Reset();
		}

		public void UpdateObstacle(float dt)
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			m_tweener.Update(dt);

			Move(dt);
		}

		public void SetObjectType(int type, Sprite sprite)
		{
			m_image.sprite = sprite;
			m_image.SetNativeSize();

			RectTransform imageRect = m_image.GetComponent<RectTransform>();
			// The sprite is shown at half its native size, and the root rect follows it so hit
			// tests stay in step.
			imageRect.SetWidth(imageRect.Width() * 0.5f);
			imageRect.SetHeight(imageRect.Height() * 0.5f);
			m_rectTransform.SetWidth(imageRect.Width());
			m_rectTransform.SetHeight(imageRect.Height());

			m_type = type;
			if (type == ObstacleController.m_obsTypeCoin)
			{
				m_tweener.PlayExistingTween(new string[] { m_tweenCoin }, () => {
				});
			}
		}

		public int GetObjectType()
		{
			return m_type;
		}

		public void Show(float posX, float posY, int currentCol, int type, Sprite sprite)
		{
			m_currentCol = currentCol;
			m_rectTransform.SetX(posX);
			m_rectTransform.SetY(posY);
			// The object is activated before SetObjectType, so the coin tween starts on an active
			// object.
			gameObject.SetActive(true);

			SetObjectType(type, sprite);
		}

		public void Move(float dt)
		{
			float move = m_speed * dt;
			m_rectTransform.SetY(m_rectTransform.Y() - move);
			// With canvas height 1136 the bottom is -568, so the item resets once Y drops below
			// -768.
			if (m_rectTransform.Y() < m_bottomScreen - 200)
			{
				Reset();
			}

			// The warning fires in a band from just above the bottom up to 150 below the top; for
			// example, -568 < Y ≤ 418. After a Reset just above, Y is -1000, so no warning
			// follows.
			if (m_rectTransform.Y() <= -m_bottomScreen - 150 && m_rectTransform.Y() > m_bottomScreen
				&& ObstacleController.IsPlaneObstacle(m_type) && !m_warningShowed)
			{
				ShowWarning();
			}
		}

		public void SetBottomScreen(float canvasHeight)
		{
			m_bottomScreen = -(canvasHeight * 0.5f);
		}

		public void Reset()
		{
			gameObject.SetActive(false);
			m_rectTransform.SetX(-1000);
			m_rectTransform.SetY(-1000);
			m_currentCol = -1;
			m_tweener.Stop();
			m_warning.SetActive(false);
			m_warningShowed = false;

			m_warning.GetComponent<RectTransform>().SetScale(new Vector2(1, 1));
			m_warning.GetComponent<RectTransform>().SetX(-56);
		}

		public RectTransform GetRectTransform()
		{
			return m_rectTransform;
		}

		public void ShowWarning()
		{
			m_controller.OnShowWarning();
			m_warningShowed = true;

			m_warning.SetActive(true);
			// In column 0 the icon is mirrored and moved to the opposite side; Reset restores
			// scale 1 and X -56.
			if (m_currentCol == 0)
			{
				m_warning.GetComponent<RectTransform>().SetScale(new Vector2(-1f, 1f));
				m_warning.GetComponent<RectTransform>().SetX(-m_warning.GetComponent<RectTransform>().X());
			}
			m_tweener.PlayExistingTween(new string[] { m_tweenWarning }, () => {
				m_warning.SetActive(false);
			});
		}
	}
}
