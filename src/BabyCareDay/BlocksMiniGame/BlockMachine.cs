/*
 * Moves a block-carrying machine back and forth across the top of the play area at a constant
 * speed. It stays still until InitMachineMaxMovement sets the travel range and speed. Each time it
 * turns at an edge while empty, it asks the controller for a block. A tap plays the release tween
 * and marks the machine as empty.
 */
using UnityEngine;

namespace Dravatia.BabyCareDay.BlocksMiniGame {
	[RequireComponent(typeof(RectTransform))]
	public class BlockMachine : MonoBehaviour {
		// reference
		public RectTransform		m_blockPlace;

		// private
		private BlockStackGameController		m_controller;
		private Norvelix.Tween.CTweenChainer	m_tweener;
		private RectTransform					m_rectTransform;

		private float	m_maxMovement;
		private float	m_speed;

		private bool			m_isPlayingTween;
		private int				m_blockCarried;

		private const float		m_speedConst = 300.0f;

		private const string	m_tweenRelease = "tw_release";

		public void InitMachine(BlockStackGameController controller) {
			m_controller = controller;

			m_tweener = new Norvelix.Tween.CTweenChainer();
			m_tweener.Add(gameObject, true);
			m_rectTransform = GetComponent<RectTransform>();

			m_rectTransform.SetX(-200.0f);
			m_speed = 0.0f;

			m_isPlayingTween = false;
			m_blockCarried = -1;
		}
		public void InitMachineMaxMovement(float canvasWidth) {
			// The range runs 150 past each canvas edge: a 640-wide canvas gives ±470, and the
			// machine starts at -470 moving right at 300.
			m_maxMovement = canvasWidth * 0.5f + 150.0f;
			m_rectTransform.SetX(-m_maxMovement);

			m_speed = m_speedConst;
		}

		public void UpdateMachine(float dt) {
			m_rectTransform.SetX(m_rectTransform.X() + m_speed * dt);

			m_tweener.Update(dt);

			// It reverses only when past an edge and still moving outward, so a position beyond
			// the edge cannot flip the speed twice.
			if (m_rectTransform.X() >= m_maxMovement && m_speed > 0.0f || m_rectTransform.X() <= -m_maxMovement && m_speed < 0.0f) {
				m_speed = -m_speed;
				if (m_blockCarried == -1) {
					RequestNewBlock();
				}
			}
		}

		public void OnTap() {
			// Taps are ignored while the release tween runs; the callback clears the flag.
			if (m_isPlayingTween) {
				return;
			}
			m_isPlayingTween = true;
			m_tweener.PlayExistingTween(new string[] { m_tweenRelease }, delegate {
				m_isPlayingTween = false;
			});
			m_blockCarried = -1;
			m_controller.OnAnimatedMachine();
		}

		public void AddBlock(int blockIndex) {
			m_blockCarried = blockIndex;
		}
		public int BlockCarried() {
			return m_blockCarried;
		}

		public void RequestNewBlock() {
			m_controller.MachineRequestBlock();
		}

		public bool IsOnScreen() {
			// The last 120 before each end counts as off-screen: with a range of 470, any X at or
			// beyond ±350 is off-screen.
			if (m_rectTransform.X() >= m_maxMovement - 120.0f || m_rectTransform.X() <= -m_maxMovement + 120.0f) {
				return false;
			}
			return true;
		}
	}

}
