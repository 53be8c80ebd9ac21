/*
 * Counts rotate charges and shows the count, with a gauge visible while any remain. Add grants one
 * charge with a scale pop. A tap spends one only when BlocksSelect.OnRotate accepts, so tapping
 * while rotate mode is on keeps the charge. InitRotator sets up the tween and must run before
 * UpdateRotator.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvelix.UI;
using Norvelix.Tween;

namespace Dravatia.Blocks
{
    public class BlocksSelectRotator : MonoBehaviour
    {
        public Image                m_imgGauge;
        public Text                 m_txtCount;
        public TweenScale           m_tweenScale;

        private int                 m_count                                 = 0;

        public bool CanRotate()
        {
            return m_count > 0;
        }

        public void Add()
        {
            m_tweenScale.Play();
            UpdateCount (1);
        }

    	public void InitRotator(BlocksSelect controller)
    	{
            CGestureHandler gesture = new CGestureHandler(gameObject);
            gesture.SetTappable();
            gesture.OnTapListeners += (pos) =>
            {
                if (m_count > 0 && controller.OnRotate())
                {
                    UpdateCount (-1);
                }
            };
            // A zero change just refreshes the gauge and label from the starting count.
            UpdateCount (0);
    		m_tweenScale.Setup();
    	}

    	public void UpdateRotator(float dt)
    	{
    		m_tweenScale.UpdateTween(dt);
    	}

        private void UpdateCount(int delta)
        {
            m_count += delta;
            m_imgGauge.gameObject.SetActive(m_count > 0);
            m_txtCount.text = m_count.ToString();
        }
    }
}
