/*
 * Runs one game scene of the block-placement puzzle. At init it wires the grid and the piece
 * selection to itself, then passes drag events, scoring, crown rewards and game over between them.
 * Scene lifecycle calls arrive through InitSceneController, StartSceneController and
 * UpdateSceneController, and the last of these advances the grid, selection, score tweens,
 * game-over timer and crown animation pool every frame. The score lives in m_score and the high
 * score lives in BlocksPersister, which is saved when Restart or Home call SaveAll. Game over
 * happens in two steps: GameOver starts a timer, and when it runs out the end-score count-up
 * starts and the game-over screen is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Norvelix;
using Norvelix.Tween;
using Norvelix.Core;
using Norvelix.Serialization;
using Norvelix.Generic;
using Norvelix.Chrono;
using Norvelix.UI;
using Norvelix.Monetization;
using Norvelix.Audio;

namespace Dravatia.Blocks
{
    public class BlocksGameController : MonoBehaviour, ISceneController, IRewardAdListener
    {
        /// <summary>
        /// Used in two places: as the wait between GameOver and the game-over screen, and as both
        /// timing values of the end-score count-up tween.
        /// </summary>
        private const float m_delayEnd = 1.0f;
        /// <summary>
        /// Size of the crown animation pool built in StartSceneController, so at most this many
        /// crowns can be in flight at once.
        /// </summary>
        private const int m_maxCrownAnim = 8;

        public BlocksGrid m_grid;
        public BlocksSelect m_selection;
        public Sprite m_spriteCrown;
        public Text m_txtScore;
        public Text m_txtHighScore;
        public Text m_txtEndScore;
        public Text m_txtLineCompleteScore;
        public TweenFade m_tweenTxtLineComplete;
        public RectTransform m_mainCanvas;
        public RectTransform m_topBar;
        public GameObject m_topBlack;
        public GameObject m_imgEndNewBest;

        public BlocksCrownAnim m_templateCrownAnim;
        public RectTransform m_crownAnimDest;

        /// <summary>
        /// Searched by color in GetPieceSprite, and Find returns the first match, so each color
        /// should appear once.
        /// </summary>
        public List<GridPieceData> m_pieces = new List<GridPieceData>();

        GamePersisters m_persisters;
        public bool IsGameOver { get; private set; }
        BlocksPersister m_persister;
        AdRewardManager m_rewardManager;
        SfxManager m_sfxManager;
        CScreenManager m_screenManager;
        BlocksCrownAnim[] m_crownAnims;

        int m_score;
        ITween m_tweenScore;
        ITween m_tweenEndScore;
        Timer m_timerGameOver;
        bool m_isNewBest;
        /// <summary>
        /// Number of crown animations started and not yet finished. Each new crown's start is
        /// delayed by 0.1 s per crown already in flight, so crowns from one clear fly one after
        /// another.
        /// </summary>
        int m_crownIdx;

        /// <summary>
        /// Every persister is saved before the reload so the high score written in memory by
        /// OnScored is kept.
        /// </summary>
        public void Restart()
        {
            m_persisters.SaveAll ();
            m_sfxManager.PlaySound ("pop");
            SceneManager.LoadScene (Constants.SceneGame);
        }

        public void Home()
        {
            m_persisters.SaveAll ();
            m_sfxManager.PlaySound ("pop");
            SceneManager.LoadScene (Constants.SceneLobby);
        }

        public Sprite GetPieceSprite(GridColor color)
        {
            return m_pieces.Find(x => x.Color == color).Sprite;
        }

        public void OnSelectItemDragging(BlocksSelectItem item)
        {
            m_grid.ProcessDraggingItem (item);
        }

        /// <summary>
        /// Returns whether the drop placed the piece. The grid accepts it only if the last dragging
        /// update found a fit. A bomb drop plays the victory sound, a normal drop plays the drop
        /// sound, and a failed drop plays the snap-back sound.
        /// </summary>
        public bool OnSelectItemDragged(BlocksSelectItem item)
        {
            if (m_grid.ProcessDraggedItem (item)) {
                m_sfxManager.PlaySound (item.IsBombMode ? Constants.SfxVictory: Constants.SfxDrop);
                return true;
            } else {
                m_sfxManager.PlaySound (Constants.SfxSnapBack);
                return false;
            }
        }

        /// <summary>
        /// Adds the points and counts the score label up from the old total to the new one over 0.5
        /// s with ease-out. Placement points arrive with playSfx false and show no popup. Line
        /// clears pass true, which plays the sound and shows "+score" at pos.
        /// </summary>
        public void OnScored(int score, Vector2 pos, bool playSfx = true)
        {
            m_score += score;
            m_tweenScore = new CTweenNumber (m_txtScore.gameObject, 
                new NumberData(m_score - score, m_score, Easing.OutQuad, new TimeData(0.5f))).Start();

            // The comparison is >=, so a score equal to the stored best also updates it and marks
            // the run as a new best. The value changes only in memory here.
            if (m_score >= m_persister.HighScore) {
                m_persister.HighScore = m_score;
                m_txtHighScore.text = m_persister.HighScore.ToString ();
                m_isNewBest = true;
            }

            if (playSfx) {
                m_sfxManager.PlaySound (Constants.SfxLineComplete);
				m_txtLineCompleteScore.text = string.Format ("+{0}", score.ToString ());
                m_txtLineCompleteScore.rectTransform.SetPos (pos);
                m_tweenTxtLineComplete.Play ();
            }
        }

        public bool CanPlaceOnGrid(BlocksSelectItem selectItem)
        {
            return m_grid.CanPlaceOnGrid (selectItem);
        }

        /// <summary>
        /// Only sets the flag and starts the delay. The end score and the screen come from
        /// UpdateSceneController when the timer runs out.
        /// </summary>
        public void GameOver()
        {
            IsGameOver = true;
            m_timerGameOver = new Timer (m_delayEnd);
        }

        /// <summary>
        /// Gives the flight to the first pooled animation whose Animate accepts it, from the scored
        /// cell to m_crownAnimDest. If no animation accepts, nothing happens: there is no flight
        /// and no OnCrownAnimated, so the selection does not get that crown.
        /// </summary>
        public void OnAddCrown(Vector2 pos)
        {
            for (int i = 0; i < m_crownAnims.Length; i++) {
                if (m_crownAnims [i].Animate (pos, m_crownAnimDest.Pos (), m_crownIdx * 0.1f)) {
                    m_crownIdx += 1;
                    break;
                }
            }
        }

        /// <summary>
        /// Called by a crown animation when it arrives. It plays the sound, gives the crown to the
        /// selection and frees one stagger slot.
        /// </summary>
        public void OnCrownAnimated()
        {
            m_sfxManager.PlaySound (Constants.SfxObtainCrown);
            m_selection.OnAddCrown ();
            m_crownIdx -= 1;
        }

        public bool CanRotate()
        {
            return m_selection.CanRotate ();
        }

        public void OnRewarded()
        {

        }

        /// <summary>
        /// Sets up the grid and selection against this controller. The score label shows m_score,
        /// which is 0 in a freshly loaded scene.
        /// </summary>
        public void InitSceneController(ISceneStarter sceneStarter)
        {
            m_grid.InitGrid (this);
            m_selection.InitSelect (sceneStarter, this, m_spriteCrown);
            m_txtScore.text = m_score.ToString ();
        }

        /// <summary>
        /// Resolves the engine services. The sound, scoring and game-over paths use them without
        /// null checks, so they must be set before any of those paths run.
        /// </summary>
        public void StartSceneController(ISceneStarter sceneStarter)
        {
            m_rewardManager = sceneStarter.Engine.GetSystem<AdSystem> ().GetManager<AdRewardManager> ();
            m_sfxManager = sceneStarter.Engine.GetSystem<AudioSystem> ().GetManager<SfxManager> ();
            m_screenManager = sceneStarter.GetController<CScreenManager> ();

            m_persisters = sceneStarter.Engine.GetSystem<GamePersisters> ();
            m_persister = m_persisters.GetPersister<BlocksPersister> ();

            m_txtHighScore.text = m_persister.HighScore.ToString ();

            Util.ResizeCanvasOnWeirdSizing(m_mainCanvas.gameObject);
            // On a canvas narrower than 530 units, the top bar moves down 50 units and a black
            // strip is shown above it.
            if (m_mainCanvas.Width () < 530f) 
            {
                m_topBar.SetY (-50f);
                m_topBlack.SetActive (true);
            }

            // crown anims
            m_crownAnims = new BlocksCrownAnim[m_maxCrownAnim];
            // Slot 0 reuses the scene template itself. The other slots are clones placed under the
            // same parent, so all of them share its layout.
            for (int i = 0; i < m_crownAnims.Length; i++) {
                BlocksCrownAnim item = i == 0 ? m_templateCrownAnim : null;
                if (null == item) {
                    GameObject obj = Instantiate (m_templateCrownAnim.gameObject);
                    obj.transform.SetParent (m_templateCrownAnim.transform.parent, false);
                    item = obj.GetComponent<BlocksCrownAnim> ();
                }
                m_crownAnims [i] = item;
            }

            // Initialized in a second pass, once the pool is complete.
            for (int i = 0; i < m_crownAnims.Length; i++) {
                m_crownAnims [i].InitCrownAnim (this);
            }

            m_tweenTxtLineComplete.Setup ();
        }

        /// <summary>
        /// Each tween is kept until UpdateTween returns false and is then dropped.
        /// </summary>
        public void UpdateSceneController(float dt)
        {
            m_grid.UpdateGrid (dt);
            m_selection.UpdateSelect (dt);

            if (null != m_tweenScore) {
                if (!m_tweenScore.UpdateTween (dt)) {
                    m_tweenScore = null;
                }
            }

            // When the end-score count-up finishes, the end sound plays. If OnScored set
            // m_isNewBest at any point in the run, the new-best sound and badge follow.
            if (null != m_tweenEndScore) {
                if (!m_tweenEndScore.UpdateTween (dt)) {
                    m_tweenEndScore = null;
                    m_sfxManager.PlaySound (Constants.SfxEndScore);
                    if (m_isNewBest) {
                        m_sfxManager.PlaySound (Constants.SfxNewHighScore);
                        m_imgEndNewBest.SetActive (true);
                    }
                }
            }

            // When the timer expires, the end-score count-up starts from 0 toward the final score
            // and the game-over screen opens. The count-up is advanced by the block above on later
            // frames.
            if (null != m_timerGameOver) {
                if (!m_timerGameOver.UpdateTimer(dt)) {
                    m_timerGameOver = null;
                    m_tweenEndScore = new CTweenNumber (m_txtEndScore.gameObject, 
                        new NumberData (0f, m_score, Easing.OutQuad, new TimeData (m_delayEnd, m_delayEnd))).Start ();
                    m_screenManager.ShowScreen (Constants.ScreenGameOver, true);
                }
            }

            for (int i = 0; i < m_crownAnims.Length; i++) {
                m_crownAnims [i].UpdateCrownAnim (dt);
            }

            m_tweenTxtLineComplete.UpdateTween (dt);
        }
    }
}
