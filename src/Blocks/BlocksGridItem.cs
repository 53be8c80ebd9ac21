/*
 * Represents one board cell: whether it is occupied, its preview, helper and crown images, and its
 * clear animation. A clear passes through two flags. SetScored first sets IsAvailableSoon so fit
 * checks treat the cell as free. IsAvailable only becomes true when the scored tween ends and
 * calls SetFilled(false).
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Norvelix;
using Norvelix.Tween;
using Norvelix.Generic;

namespace Dravatia.Blocks
{
    [RequireComponent(typeof(RectTransform))]
    public class BlocksGridItem : MonoBehaviour
    {
        const string m_tweenScoredId = "scored";

        public GridItemData GridItemData { get; private set; }
        public RectTransform RectTransform { get; private set; }
        public bool IsAvailable { 
            get { return m_isAvailable; }
            set { m_isAvailable = value; }
        }
        public bool IsAvailableSoon { get; private set; }
        /// <summary>
        /// True when the cell is occupied or showing a preview, so line detection counts previewed
        /// cells as filled.
        /// </summary>
        public bool CanFill { get { return m_imgCanFill.gameObject.activeSelf || !IsAvailable; } }

        public Image m_imgFilled;
        public Image m_imgCanFill;
        public Image m_imgHelper;
        public Image m_imgCrown;
        public Image m_imgAnim;
        public AnimData[] m_animOnScored;

        BlocksGameController m_gameController;
        CTweenChainer m_tweener;
        CAnimations m_animations;

        bool m_isAvailable;
        bool m_hasCrown;

        public void SetFilled(bool flag, Sprite filled, bool hasCrown)
        {
            IsAvailable = !flag;
            IsAvailableSoon = IsAvailable;
            m_imgFilled.gameObject.SetActive (flag);
            m_hasCrown = hasCrown;
            m_imgCrown.gameObject.SetActive (m_hasCrown);

            if (flag) {
                SetCanFill (false, null);
                m_imgFilled.sprite = filled;
            }
        }

        public void SetCanFill(bool flag, Sprite filled)
        {
            m_imgCanFill.sprite = filled;
            m_imgCanFill.gameObject.SetActive (flag);
        }

        public void SetHelper(bool flag)
        {
            m_imgHelper.gameObject.SetActive (flag);
        }

        /// <summary>
        /// Ignored for cells that are already empty or already clearing. Otherwise it reports any
        /// crown to the controller, starts the animation named after the color, and when the tween
        /// ends resets the filled image's alpha, position and rotation and empties the cell.
        /// </summary>
        public void SetScored(Sprite filled, GridColor color)
        {
            if (IsAvailableSoon) {
                return;
            }

            IsAvailableSoon = true;
            m_imgFilled.sprite = filled;

            m_animations.SetAnim (color.ToString ());
            m_imgAnim.gameObject.SetActive (true);
            m_imgCrown.gameObject.SetActive (false);

            if (m_hasCrown) {
                m_gameController.OnAddCrown (RectTransform.Pos());
            }

            m_tweener.PlayExistingTween (new string[]{ m_tweenScoredId }, delegate {
                m_imgFilled.SetAlpha(1f);
                m_imgFilled.rectTransform.SetPos(Vector2.zero);
                m_imgFilled.rectTransform.SetRotation(0f);
                m_imgAnim.gameObject.SetActive(false);
                SetFilled(false, null, false);
            }); 
        }

        public void InitGridItem(BlocksGameController gameController, int r, int c, Vector2 pos)
        {
            m_gameController = gameController;
            GridItemData = new GridItemData (r, c);

            RectTransform = GetComponent<RectTransform> ();
            RectTransform.SetPos (pos);
            gameObject.name = string.Format ("Grid_{0}_{1}", r, c);
            SetFilled (false, null, false);

            m_tweener = new CTweenChainer ();
            m_tweener.Add (this.gameObject, true);

            m_animations = new CAnimations(m_animOnScored, m_imgAnim, 0.05f);
        }

        /// <summary>
        /// Animation frames advance only while the animation image is shown.
        /// </summary>
        public void UpdateGridItem(float dt)
        {
            m_tweener.Update (dt);

            if (m_imgAnim.gameObject.activeSelf)
                m_animations.Play (dt);
        }
    }
}
