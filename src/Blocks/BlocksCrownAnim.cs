/*
 * Moves a crown image between two positions over a fixed 0.5 s, after an optional delay, then
 * notifies BlocksGameController. InitCrownAnim must run first. Animate starts a move only when
 * none is running. UpdateCrownAnim, called each frame with the frame time, finishes by clearing
 * the lerper, hiding the object and calling OnCrownAnimated.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvelix.Generic;

namespace Dravatia.Blocks
{
    [RequireComponent(typeof(Image))]
    public class BlocksCrownAnim : MonoBehaviour
    {
        private const float m_duration = 0.5f;

        BlocksGameController m_controller;
        CLerp m_lerper;
        float m_delay;

        public void InitCrownAnim(BlocksGameController controller)
        {
            m_controller = controller;
            gameObject.SetActive (false);
        }

        public bool Animate(Vector2 from, Vector2 to, float delay)
        {
            // A non-null lerper means a move is in progress, so the request is refused with false.
            if (null != m_lerper) {
                return false;
            }

            m_lerper = new CLerp (from, to, m_duration);
            m_delay = delay;
            GetComponent<RectTransform> ().SetPos (from);
            gameObject.SetActive (true);
            return true;
        }

        public void UpdateCrownAnim(float dt)
        {
            if (null == m_lerper) {
                return;
            }

            // The delay is used up before the lerp advances. With a delay of 0.05 and dt of 0.033,
            // two frames only count down and the third frame moves.
            if (m_delay > 0f) {
                m_delay -= dt;
                return;
            }

            Vector2 pos;
            if (m_lerper.IsLerping (dt, out pos)) {
                GetComponent<RectTransform> ().SetPos (pos);
            } else {
                // The lerper is cleared before the callback, so OnCrownAnimated can start a new
                // Animate on this instance.
                m_lerper = null;
                gameObject.SetActive (false);
                m_controller.OnCrownAnimated ();
            }
        }
    }
}
