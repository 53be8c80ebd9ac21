/*
 * Manages the tray of pieces a player drags onto the grid. Pooled copies of every piece definition
 * are created once, and three at a time are dealt into the active row. Placed pieces go back to
 * the pool, and the row is then checked against the grid so the game ends when no piece fits. An
 * emptied row may switch to a single bomb piece, and rotate mode, paid for with rotator charges,
 * lets current pieces turn until the next placement.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix;
using Norvelix.Audio;
using Norvelix.Core;
using Norvelix.Tween;

namespace Dravatia.Blocks
{
	public class BlocksSelect : MonoBehaviour
	{
	    public RectTransform m_parentPool;
	    public RectTransform m_parentActive;
	    public RectTransform m_parentBomb;
		public BlocksSelectRotator m_rotator;

		public GameObject m_templateItem;

		private SfxManager 					m_sfxManager;
		private BlocksGameController 		m_controller;
		private BlocksSelectItem			m_bomb;

		private List<BlocksSelectItem> 		m_pool 		= new List<BlocksSelectItem> ();
		private List<BlocksSelectItem>		m_actives	= new List<BlocksSelectItem>();

		private ITween						m_tweenParentActive					= null;

		/// <summary>
		/// Three copies of each definition are pooled, so a dealt row can hold the same shape up to
		/// three times.
		/// </summary>
		private const int					m_maxClonedPerItem					= 3;
		private const int					m_maxActiveItem						= 3;
		private bool						m_isBombMode						= false;
		private bool						m_isRotateMode						= false;

	    public void OnPlaced(BlocksSelectItem item)
	    {
	    	m_isRotateMode = false;
	    	if (item.IsBombMode)
	    	{
	    		SetBombMode(false);
	    	}
	    	else
	    	{
				ResetAll ();

		    	RetainPool(item);
		    	m_actives.Remove(item);

				if (m_actives.Count == 0)
				{
					// Next(1, 10) yields 1 to 9, so the bomb comes up one time in nine; when it
					// does, the game-over check is skipped for this turn.
					SetBombMode(MathExtensions.GetRandom().Next(1, 10) == 2);
					if (m_isBombMode) return;
				}
				// A piece that fits is shown at full opacity and one that does not is faded; the
				// game ends only if none of the remaining pieces fit.
				bool allNotPlaceable = true;
				for (int i = 0; i < m_actives.Count; i++)
				{
					bool canPlace = m_controller.CanPlaceOnGrid(m_actives[i]);
					m_actives[i].SetCanPlaceOnGrid(canPlace);
					if (canPlace && allNotPlaceable)
					{
						allNotPlaceable = false;
					}
				}
				if (allNotPlaceable)
				{
					m_controller.GameOver();
				}
			}
		}

		public bool OnRotate()
		{
			// Returning false lets the rotator keep its charge when rotate mode is already on; the
			// mode ends on the next placement.
			if (m_isRotateMode) return false;
			m_isRotateMode = true;

			m_sfxManager.PlaySound (Constants.SfxButtonRotate);
			for (int i = 0; i < m_actives.Count; i++)
			{
				m_actives[i].IsRotatable = true;
			}
			return true;
		}

		public void OnAddCrown()
		{
			m_rotator.Add ();
		}

		public bool CanRotate()
		{
			return m_rotator.CanRotate();
		}

		public void SetBombMode(bool flag)
		{
			m_isBombMode = flag;
			m_parentBomb.gameObject.SetActive (m_isBombMode);
			m_parentActive.gameObject.SetActive (!m_isBombMode);

			if (m_isBombMode)
			{
				m_bomb.Activate(m_parentBomb, Vector2.zero, 0);
				m_bomb.SetCanPlaceOnGrid(true);

				ResetAll();
				// RetainPool shuffles only the pool, so the actives list can be walked here and
				// cleared afterwards.
				for (int i = 0; i < m_actives.Count; i++)
				{
					RetainPool(m_actives[i]);
				}
				m_actives.Clear();
			}
			else
			{
				Activate();
			}
		}

		public void InitSelect(ISceneStarter sceneStarter, BlocksGameController controller, Sprite crown)
	    {
		    m_sfxManager = sceneStarter.Engine.GetSystem<AudioSystem>().GetManager<SfxManager>();
			m_controller = controller;
			m_rotator.InitRotator(this);

			for(var i = 0; i < ItemData.Items.Length; i++)
			{
				for (var j = 0; j < m_maxClonedPerItem; j++)
				{
					GameObject obj = Object.Instantiate(m_templateItem);
					obj.name = m_templateItem.name;
					var item = obj.GetComponent<BlocksSelectItem>();

					item.InitSelectItem(sceneStarter, m_controller, this, ItemData.Items[i], crown);
					RetainPool(item);
				}
			}
			GameObject bombObj = Object.Instantiate(m_templateItem);
			bombObj.name = m_templateItem.name;
			bombObj.transform.SetParent(m_parentBomb, false);
			m_bomb = bombObj.GetComponent<BlocksSelectItem>();
			m_bomb.InitSelectItem(sceneStarter, m_controller, this, ItemData.BombItem, null);
			m_bomb.IsBombMode = true;
			// This runs last because it hides the bomb and deals the first row from the pool
			// filled above.
			SetBombMode(false);
	    }

	    public void UpdateSelect(float dt)
	    {
			for (int i = 0; i < m_actives.Count; i++)
			{
				m_actives[i].UpdateSelectItem(dt);
			}
			m_rotator.UpdateRotator(dt);
			m_bomb.UpdateSelectItem(dt);

	    	if (m_tweenParentActive != null && !m_tweenParentActive.UpdateTween(dt))
	    	{
	    		m_tweenParentActive = null;
	    	}
	    }

	    private void Activate()
	    {
			float deltaX = 125f;
	    	Vector2 pos = new Vector2 (-75f, 0f);
			// Pieces are taken from the end of the shuffled pool and laid left to right at x -75,
			// 50 and 175. The row then slides in from x 500 over half a second.
			for (int i = 0; i < m_maxActiveItem; i++)
			{
				var item = m_pool[m_pool.Count - 1];
				item.Activate(m_parentActive, pos, 0);
				pos.x += deltaX;
				m_actives.Add(item);
				m_pool.Remove(item);
			}
			m_parentActive.SetX(500f);
			m_tweenParentActive = new CTweenMove( m_parentActive.gameObject, Vector2.zero, 0.5f, Easing.OutQuad, TargetType.RectTransform ).Start();

			m_pool.Shuffle();
	    }

	    private void RetainPool(BlocksSelectItem item)
	    {
	    	item.gameObject.SetActive(false);
		    item.transform.SetParent (m_parentPool, false);
	    	m_pool.Add(item);

			m_pool.Shuffle();
	    }

	    private void ResetAll()
	    {
			for (int i = 0; i < m_actives.Count; i++)
			{
				m_actives[i].IsRotatable = false;
			}
	    }
	}
}
