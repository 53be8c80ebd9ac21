/*
 * One draggable piece in the tray, drawn as one cell image per grid square. InitSelectItem builds
 * the images, optional crown and input listeners once, and Activate places the piece in the row
 * with its cells snapped to the current rotation. A tap rotates it when rotation is allowed, and a
 * drag lifts it at double scale and follows the pointer while the controller is told. On release
 * the controller tries to place it: success goes to BlocksSelect.OnPlaced, failure slides it back.
 * UpdateSelectItem, called each frame by BlocksSelect, advances these slides and the hint tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Norvelix;
using Norvelix.Audio;
using Norvelix.Core;
using Norvelix.Generic;
using Norvelix.Tween;
using Norvelix.UI;

namespace Dravatia.Blocks
{
    public class BlocksSelectItem : MonoBehaviour
    {
        public RectTransform            m_parentImages;
        public TweenRotation            m_tweenBomb;
        public TweenRotation            m_tweenRotate;

        private Image                       m_crown;
        private BlocksGameController        m_controller;
        private SfxManager                  m_sfxManager;
        private BlocksSelect                m_select;
    
        private EventTrigger                m_eventTrigger;

        private List<Image>                 m_images                    = new List<Image>();
        /// <summary>
        /// Holds one lerp per cell, queued by an animated rotation. Entries drop out as they
        /// finish, and while any remain IsRotating is true, which blocks another tap rotation.
        /// </summary>
        private List<CLerp>                 m_lerperImages              = new List<CLerp>();
        /// <summary>
        /// Tray scale for the cell images; dragging doubles it to 1.2 and release restores it.
        /// </summary>
        private Vector2                     m_scaleInit                 = Vector2.one*0.6f;
        private Vector2                     m_posInit                   = Vector2.zero;
        /// <summary>
        /// Slides the piece back to m_posInit after a drop the controller refuses; it is cleared
        /// when the slide ends.
        /// </summary>
        private CLerp                       m_lerper                    = null;

        private int                         m_rotationIdx               = 0;
        private bool                        m_isDragging                = false;
        private bool                        m_isTapping                 = false;
        private bool                        m_canPlaceOnGrid            = false;
        private bool                        m_canHaveCrown              = false;

        private const float                 m_cellSize                  = 50.0f;
        /// <summary>
        /// While rotation is allowed, the pointer must get more than this far in world units from
        /// the piece before a drag begins, so small movements stay taps.
        /// </summary>
        private const float                 m_minDistanceToDrag         = 100.0f;

        public RectTransform RectTransform
        {
            get;
            private set;
        }

        public RectTransform FirstChildRectTransform
        {
            get
            {
                return m_images[0].rectTransform;
            }
        }

        public GridSelectsData SelectsData
        {
            get;
            private set;
        }

        public GridItemData[] CurrentGridData
        {
            get
            {
                return SelectsData.Selects[m_rotationIdx].Cells;
            }
        }

        public bool IsRotating
        {
            get
            {
                return m_lerperImages.Count > 0;
            }
        }

        public int RotationIndex
        {
            get
            {
                return m_rotationIdx;
            }
        }

        public Sprite Sprite
        {
            get
            {
                // Looked up from the controller by the data's color on each read; Activate copies
                // it onto every cell image.
                return m_controller.GetPieceSprite(SelectsData.Color);
            }
        }

        public bool IsBombMode
        {
            get;
            set;
        }

        public bool IsRotatable
        {
            get;
            set;
        }

        public bool HasCrown
        {
            get;
            private set;
        }

        public void Activate(RectTransform parent, Vector2 pos, int rotationIdx)
        {
            Fade(false);
            gameObject.SetActive(true);
            m_posInit = pos;
            RectTransform.SetParent (parent, false);
            RectTransform.SetPos (m_posInit);
            if (m_canHaveCrown)
            {
                // Next(0, 3) yields 0, 1 or 2, so a piece that can carry a crown gets one a third
                // of the time, rerolled on every activation.
                HasCrown = MathExtensions.GetRandom().Next(0, 3) == 0;
                m_crown.gameObject.SetActive(HasCrown);
            }
            for (int i = 0; i < m_images.Count; i++)
            {
                m_images[i].sprite = Sprite;
            }
            m_rotationIdx = rotationIdx;
            // Forced, so the cells snap to the given rotation with no sound and no IsRotatable
            // check.
            Rotate (true);
        }

        public void Rotate(bool force = false)
        {
            // Unforced calls come from taps and need IsRotatable. They advance the index, wrapping
            // to 0 after the last rotation, and animate the cells.
            if (!IsRotatable && !force) return;
            if (!force)
            {
                m_rotationIdx++;
                if (m_rotationIdx >= SelectsData.Selects.Length)
                {
                    m_rotationIdx               = 0;
                }
                m_sfxManager.PlaySound (Constants.SfxBlockRotate);
            }

            // The origin is the center of the top-left cell. Example: a 150 by 100 piece gives
            // (-50, 25), and a cell at column 1, row 1 with zero offset lands at (0, -25), since
            // rows run downward.
            Vector2 orgPos          = new Vector2(-RectTransform.Width()/2f, RectTransform.Height()/2f);
            orgPos.x                += (m_cellSize/2f);
            orgPos.y                -= (m_cellSize/2f);
            for (int i = 0; i < CurrentGridData.Length; i++)
            {
                Vector2 posImg      = new Vector2(orgPos.x + m_cellSize*(CurrentGridData[i].C + SelectsData.Selects[m_rotationIdx].Offset.x),
                                                  orgPos.y - m_cellSize*(CurrentGridData[i].R + SelectsData.Selects[m_rotationIdx].Offset.y));
                if (force)
                {
                    m_images[i].rectTransform.SetPos (posImg);
                }
                else
                {
                    // Unforced rotation animates: each cell moves from where it is now to its new
                    // spot.
                    m_lerperImages.Add( new CLerp (m_images[i].rectTransform.Pos(), posImg) );
                }
            }
        }

        public void SetCanPlaceOnGrid(bool flag)
        {
            m_canPlaceOnGrid = flag;
            // A piece that does not fit is faded to 0.6 alpha and one that fits is shown at full
            // alpha.
            Fade(!m_canPlaceOnGrid);
        }

        public void InitSelectItem(ISceneStarter sceneStarter, 
                                    BlocksGameController controller, 
                                    BlocksSelect select, 
                                    GridSelectsData data,
                                    Sprite crown)
        {
            m_sfxManager = sceneStarter.Engine.GetSystem<AudioSystem>().GetManager<SfxManager>();
            m_controller = controller;
            m_select = select;
            SelectsData = data;
            RectTransform = GetComponent<RectTransform>();
            m_parentImages.SetScale(m_scaleInit);
            // GetMaxCount images are created up front and reused; Rotate positions only the first
            // CurrentGridData.Length of them.
            for (int i = 0; i < data.GetMaxCount(); i++)
            {
                var image = m_parentImages.gameObject.AddChildComponent<Image>("Cell" + i);
                image.rectTransform.SetSize(Vector2.one*m_cellSize);
                m_images.Add(image);
            }
            // A null crown sprite, as passed for the bomb, means the piece never shows a crown.
            m_canHaveCrown = null != crown;
            if (m_canHaveCrown)
            {
                m_crown = m_parentImages.gameObject.AddChildComponent<Image>("Crown");
                m_crown.sprite = crown;
                m_crown.rectTransform.SetMaxSize(30);
            }

            m_tweenRotate.Setup();
            m_tweenRotate.Play();
            m_tweenBomb.Setup();
            m_tweenBomb.Play();

            // Press and release drive tap rotation; drag and end-drag drive moving and dropping.
            m_eventTrigger = gameObject.AddComponent<EventTrigger>();
            m_eventTrigger.AddEventTriggerListener(EventTriggerType.PointerDown, OnPointerDown);
            m_eventTrigger.AddEventTriggerListener(EventTriggerType.PointerUp, OnPointerUp);
            m_eventTrigger.AddEventTriggerListener(EventTriggerType.Drag, OnSwiping);
            m_eventTrigger.AddEventTriggerListener(EventTriggerType.EndDrag, OnEndSwipe);
        }

        public void UpdateSelectItem(float dt)
        {
            if (m_lerper != null)
            {
                Vector2 newPos;
                if (m_lerper.IsLerping(dt, out newPos))
                {
                    RectTransform.SetPos (newPos);
                }
                else
                {
                    m_lerper = null;
                }
            }
            if (m_lerperImages.Count > 0)
            {
                int i = 0;
                // i only advances while a lerp is still running, because RemoveAt shifts the next
                // entry into slot i.
                while (i < m_lerperImages.Count)
                {
                    Vector2 newPos;
                    if (m_lerperImages[i].IsLerping(dt, out newPos))
                    {
                        m_images[i].rectTransform.SetPos (newPos);
                        i++;
                    }
                    else
                    {
                        m_lerperImages.RemoveAt(i);
                    }
                }
            }
            if (m_canHaveCrown && m_crown.gameObject.activeSelf)
            {
                // The crown follows the first cell so it stays on the piece during rotation.
                m_crown.rectTransform.SetPos(m_images[0].rectTransform.Pos());
            }

            // The rotate hint is visible only while rotation is allowed and the piece is not being
            // dragged.
            bool playTweenRotate = !m_isDragging && IsRotatable;
            m_tweenRotate.gameObject.SetActive(playTweenRotate);
            if (playTweenRotate)
            {
                m_tweenRotate.UpdateTween(dt);
            }
            if (IsBombMode)
            {
                if (!m_tweenBomb.gameObject.activeSelf)
                {
                    m_tweenBomb.gameObject.SetActive(true);
                }
                m_tweenBomb.UpdateTween(dt);
            }
        }

        private bool CanDrag()
        {
            // Pooled pieces are inactive, and nothing moves once the controller reports game over.
            return gameObject.activeSelf && !m_controller.IsGameOver;
        }

        private bool CanRotate()
        {
            return CanDrag () && !IsRotating;
        }

        private void OnSwiping(BaseEventData data)
        {
            if (!CanDrag ()) return;
            PointerEventData pointerEventData = data as PointerEventData;

            Vector2 move = RectTransform.GetScaledPos(pointerEventData.delta);
            if (!m_isDragging)
            {
                // Without rotation, the first drag event starts dragging at once. With rotation,
                // the pointer must first pass m_minDistanceToDrag from the piece so taps remain
                // possible.
                bool cond = true;
                if (IsRotatable)
                {
                    Vector3 startPos = RectTransform.position;
                    Vector3 worldPos = Vector3.zero;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(RectTransform, pointerEventData.position, null, out worldPos);
                    float distance = Vector2.Distance(startPos, worldPos);
                    cond = distance > m_minDistanceToDrag;
                }
                if (cond)
                {
                    m_isDragging = true;
                    RectTransform.SetAsLastSibling();
                    m_parentImages.SetScale(m_scaleInit*2f);
                    Fade(true);
                }
            }
            else
            {
                RectTransform.AddPos (move);
                // Vertical motion is boosted on top of AddPos: a 30-unit delta moves 45 units
                // while rotatable (30 + 30/2) and 40 otherwise (30 + 30/3).
                RectTransform.SetPos (RectTransform.Pos() + new Vector2(0f, move.y / (IsRotatable ? 2f : 3f)));
                m_controller.OnSelectItemDragging(this);
            }
        }

        private void OnEndSwipe(BaseEventData data)
        {
            if (!CanDrag () || !m_isDragging) return;

            m_isDragging = false;
            m_parentImages.SetScale(m_scaleInit);
            if (!m_controller.OnSelectItemDragged(this))
            {
                m_lerper = new CLerp( RectTransform.Pos(), m_posInit, 0.3f );
                // If the piece still fits somewhere it returns to full alpha; otherwise it stays
                // faded, as SetCanPlaceOnGrid left it.
                if (m_controller.CanPlaceOnGrid (this))
                {
                    Fade(false);
                }
            }
            else
            {
                m_select.OnPlaced(this);
            }
        }

        private void OnPointerUp(BaseEventData data)
        {
            // A release counts as a tap only after a press on this piece with no drag in progress.
            if (!m_isDragging && m_isTapping)
            {
                m_isTapping = false;
                if (!CanRotate ()) return;
                Rotate();
            }
        }

        private void OnPointerDown(BaseEventData data)
        {
            m_isTapping = true;
        }

        private void Fade(bool flag)
        {
            for (int i = 0; i < m_images.Count; i++)
            {
                m_images[i].SetAlpha(flag ? 0.6f : 1.0f);
            }
        }
    }
}
