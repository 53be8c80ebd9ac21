/*
 * Runs one pooled stack block, which the controller drives each frame through UpdateBlock. An
 * integer state picks the motion: 0 idle, 1 falling under gravity, 2 playing the move-up tween, 3
 * bouncing away with spin. InitBlock must run first, because it creates the tweener, random source
 * and rect reference that the other methods use, then hides the block through Reset. The
 * controller places the block with ToMachine and drops it with OnRelease. On landing the block
 * calls OnStackDone and on a miss OnBlockBounce; falling past the bottom sends it back through
 * Reset to the inactive pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Dravatia.BabyCareDay.BlocksMiniGame {
	[RequireComponent(typeof(RectTransform))]
	public class Block : MonoBehaviour {
		// reference
		public BlockFaceController m_blockFace;
		public Image m_content;
		public List<Sprite> m_sprite = new List<Sprite>();

		// private
		private System.Random m_rand;
		private BlockStackGameController		m_controller;
		private Norvelix.Tween.CTweenChainer	m_tweener;
		private RectTransform					m_rectTransform;

		/// <summary>
		/// Rect of the block this one must land on, set by OnRelease and cleared by Reset; only the
		/// falling state reads it.
		/// </summary>
		private RectTransform					m_rectTopBlock;
		/// <summary>
		/// 0 idle, 1 falling, 2 move-up tween, 3 bouncing; it changes only through SetAnimState,
		/// which also sets the speeds for the new state.
		/// </summary>
		private int 							m_animState;
		private int 							m_index;
		private float							m_speedX;
		private float							m_speedY;
		private float							m_speedR;
		private float							m_bottomBorder;
		private bool							m_isBounceRight;

		private const string		m_tweenMoveUp = "tw_moveup";
		private const string		m_tweenSqueeze = "tw_squeeze";

		/// <summary>
		/// Subtracted from the vertical speed once per UpdateBlock call and not scaled by dt; from
		/// -10 the speed goes -40, -70 and so on, while the position moves by speed * dt.
		/// </summary>
		private const float			m_grav = 30.0f;
		/// <summary>
		/// Largest horizontal centre offset from the top block that still counts as a landing; an
		/// offset of 90 makes the block bounce off instead.
		/// </summary>
		private const float 		m_minDistance = 85.0f;

		public void InitBlock(BlockStackGameController controller, int index) {
			m_controller = controller;
			m_blockFace.InitBlockFace(this);
			m_rand = Norvelix.MathExtensions.GetRandom();
			m_tweener = new Norvelix.Tween.CTweenChainer();
			m_tweener.Add(gameObject, true);

			m_rectTransform = GetComponent<RectTransform>();

			m_index = index;

			Reset();
		}
		public void SetPos(float x, float y) {
			m_rectTransform.SetX(x);
			m_rectTransform.SetY(y);
		}

		public void ShowBlock() {
			// Random.Next excludes its upper bound, so any sprite in the list can be picked.
			m_content.sprite = m_sprite[m_rand.Next(0, m_sprite.Count)];
			m_blockFace.OnShowBlock();
			gameObject.SetActive(true);
		}

		public void UpdateBlock(float dt) {
			m_blockFace.UpdateBlockFace(dt);

			// falling
			if (m_animState == 1) {
				m_rectTransform.SetY(m_rectTransform.Y() + m_speedY * dt);
				m_speedY = m_speedY - m_grav;

				// check for collision with the top block
				if (m_rectTransform.Intersects(m_rectTopBlock)) {
					float diffX = m_rectTransform.X() - m_rectTopBlock.X();

					if (Mathf.Abs(diffX) <= m_minDistance) {
						// Height at which this block's bottom meets the top block's top: a top
						// block at Y 0 with both blocks 100 tall gives 100.
						float tgtY = m_rectTopBlock.Y() + m_rectTopBlock.Height() * 0.5f + m_rectTransform.Height() * 0.5f;
						// The block snaps only once it has sunk to or below that height, so an
						// overlap while still above keeps it falling.
						if (m_rectTransform.Y() <= tgtY) {
							m_rectTransform.SetY(tgtY);

							SetAnimState(0);
							// Reporting here makes this block the controller's new top block and
							// adds it to the stacked list that the move-up pass shifts.
							m_controller.OnStackDone(m_index);
							m_tweener.PlayExistingTween(new string[] { m_tweenSqueeze }, delegate {
							});
							m_blockFace.SetStackFace();
						}
					}
					else {
						m_controller.OnBlockBounce();
						// The block bounces away from the side it missed on: right of the top
						// block gives rightward speed and clockwise (negative) spin.
						m_isBounceRight = m_rectTransform.X() > m_rectTopBlock.X();
						SetAnimState(3);
						m_blockFace.SetBounceFace();
					}
				}

				// check if out of bottom
				else if (IsOutOfBottom()) {
					Reset();
				}
			}

			// tweening
			else if (m_animState == 2) {
				m_tweener.Update(dt);
			}

			// bouncing
			else if (m_animState == 3) {
				float dy = m_speedY * dt;
				float dx = m_speedX * dt;

				m_rectTransform.SetY(m_rectTransform.Y() + dy);
				m_rectTransform.SetX(m_rectTransform.X() + dx);
				
				m_speedY = m_speedY - m_grav;
				m_rectTransform.SetRotation(m_rectTransform.Rotation() + m_speedR);

				if (IsOutOfBottom()) {
					Reset();
				}
			}
		}

		public void ToMachine(BlockMachine machine, float canvasHeight) {
			transform.SetParent(machine.m_blockPlace.transform, true);
			// Half the canvas height below centre; a 1136-high canvas gives -568, so IsOutOfBottom
			// fires below -368.
			m_bottomBorder = -(canvasHeight * 0.5f);

			m_rectTransform.SetX(0.0f);
			m_rectTransform.SetY(0.0f);
			ShowBlock();
		}

		public void OnRelease(RectTransform stackPlace, RectTransform topBlock) {
			// Only an idle block can be released, so a tap while it is already falling or bouncing
			// does nothing.
			if (m_animState == 0) {
				transform.SetParent(stackPlace.transform, true);
				SetAnimState(1);
				m_rectTopBlock = topBlock;
			}
		}

		private void SetAnimState(int state) {
			if (m_animState == state) {
				return;
			}
			m_animState = state;

			if (m_animState == 0) {
				m_speedY = 0.0f;
				m_speedX = 0.0f;
			}
			else if (m_animState == 1) {
				// The fall starts with a small downward speed that gravity then grows each update.
				m_speedY = -10.0f;
				m_blockFace.SetFallFace();
			}
			else if (m_animState == 2) {
				m_tweener.PlayExistingTween(new string[] { m_tweenMoveUp }, delegate {
					SetAnimState(0);
				});
			}
			else if (m_animState == 3) {
				// The bounce starts upward at 700 and sideways at ±300, spinning 2 degrees per
				// update against the direction of travel.
				m_speedY = 700.0f;
				m_speedX = m_isBounceRight ? 300.0f : -300.0f;
				m_speedR = m_isBounceRight ? -2.0f : 2.0f;
			}
		}

		public void MovingUp(int idx) {
			SetAnimState(2);
		}

		public void Reset() {
			SetAnimState(0);
			// The block is parked far off-screen and deactivated; inactivity is what marks it free
			// for the controller's GetNextBlock.
			m_rectTransform.SetX(-1000.0f);
			m_rectTransform.SetY(-1000.0f);
			m_rectTransform.SetRotation(0.0f);
			gameObject.SetActive(false);
			m_rectTopBlock = null;
			m_blockFace.StopAll();
		}

		private bool IsOutOfBottom() {
			return m_rectTransform.Y() < m_bottomBorder + 200.0f;
		}

		private int GetAnimState() {
			return m_animState;
		}
	}

}
