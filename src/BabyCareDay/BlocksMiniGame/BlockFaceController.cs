/*
 * Picks and plays a block's facial-expression tweens, showing one face object at a time over a
 * shared idle face. Each face index matches an entry in m_faces and a tween named "tw_face" plus
 * the index. A Set*Face call clears everything, rolls for a face and plays it at once; OnShowBlock
 * and the idle cycle instead schedule a face through a delay timer that UpdateBlockFace counts
 * down. When a face tween finishes, its callback hides that face, restores the idle face and
 * schedules a random idle face, so faces keep cycling until StopAll or a roll yields no face.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravatia.BabyCareDay.BlocksMiniGame {
	[RequireComponent(typeof(RectTransform))]
	public class BlockFaceController : MonoBehaviour {
		// reference
		public List<GameObject>		m_faces = new List<GameObject>();
		public GameObject			m_faceIdle;

		// private
		private System.Random				m_rand;
		private Norvelix.Tween.CTweenChainer	m_tweener;

		private Norvelix.Chrono.Timer		m_timerTweenFace;
		/// <summary>
		/// -1 means no face; both indices may hold -1 when passed to SetFaceVisibility, which
		/// ignores negative indices.
		/// </summary>
		private int							m_nextFaceTween;
		private int							m_lastFaceTween;

		private const string	m_tweenFace = "tw_face";

		public const int	m_faceNormal = 0;
		public const int	m_faceWow = 1;
		public const int	m_faceLaugh = 2;
		public const int	m_faceSmile = 3;
		public const int	m_faceMakeFun = 4;
		public const int	m_faceCrazy = 5;

		public void InitBlockFace(Block block) {
			m_tweener = new Norvelix.Tween.CTweenChainer();
			m_tweener.Add(gameObject, true);
			m_nextFaceTween = -1;
			m_lastFaceTween = -1;
			m_rand = Norvelix.MathExtensions.GetRandom();
		}

		public void UpdateBlockFace(float dt) {
			m_tweener.Update(dt);

			// tween face delay
			if (m_timerTweenFace != null && !m_timerTweenFace.UpdateTimer(dt)) {
				m_timerTweenFace = null;
				StopPrevFaceTween();
				PlayNextFaceTween();
			}
		}

		public void SetNextFaceTween(int faceTween) {
			if (faceTween < 0) {
				return;
			}

			m_nextFaceTween = faceTween;
			StopPrevFaceTween();
			PlayNextFaceTween();
		}
		public void SetNextFaceTween(int faceTween, int minDelay, int maxDelay) {
			if (faceTween < 0) {
				return;
			}

			m_nextFaceTween = faceTween;
			// Random.Next excludes maxDelay, so the idle call with (1, 7) waits 1 to 6 timer
			// units.
			m_timerTweenFace = new Norvelix.Chrono.Timer(m_rand.Next(minDelay, maxDelay));
		}

		public void SetFallFace() {
			StopAll();

			// Next(1, 100) yields 1 to 99, split 1-50 wow and 51-99 laugh.
			int roll = m_rand.Next(1, 100);
			int tgt = -1;

			if (roll <= 50) {
				tgt = m_faceWow;
			}
			else {
				tgt = m_faceLaugh;
			}
			SetNextFaceTween(tgt);
		}

		public void SetStackFace() {
			StopAll();

			int roll = m_rand.Next(1, 100);
			int tgt = -1;

			if (roll <= 30) {
				tgt = m_faceLaugh;
			}
			else if (roll <= 60) {
				tgt = m_faceSmile;
			}
			else {
				tgt = m_faceMakeFun;
			}
			SetNextFaceTween(tgt);
		}

		public void SetBounceFace() {
			StopAll();

			// Rolls 91 to 99 leave tgt at -1, and SetNextFaceTween returns early, so no face plays
			// and the idle face stays.
			int roll = m_rand.Next(1, 100);
			int tgt = -1;

			if (roll <= 50) {
				tgt = m_faceCrazy;
			}
			else if (roll <= 90) {
				tgt = m_faceMakeFun;
			}
			
			SetNextFaceTween(tgt);
		}

		public void SetNextIdleFace() {
			// Split 1-60 normal, 61-70 smile, 71-80 laugh, 81-90 make-fun; 91-99 give -1, so no
			// timer is set and the idle cycle stops until another face is requested.
			int roll = m_rand.Next(1, 100);
			int tgt = -1;

			if (roll <= 60) {
				tgt = m_faceNormal;
			}
			else if (roll <= 70) {
				tgt = m_faceSmile;
			}
			else if (roll <= 80) {
				tgt = m_faceLaugh;
			}
			else if (roll <= 90) {
				tgt = m_faceMakeFun;
			}
			SetNextFaceTween(tgt, 1, 7);
		}

		private void PlayNextFaceTween() {
			if (m_nextFaceTween < 0) {
				return;
			}

			SetFaceVisibility(m_nextFaceTween, true);
			SetFaceIdleVisibility(false);

			m_lastFaceTween = m_nextFaceTween;
			m_nextFaceTween = -1;

			// For example, smile (3) plays "tw_face3"; the completion callback calls
			// SetNextIdleFace, which keeps the idle loop going.
			m_tweener.PlayExistingTween(new string[] { m_tweenFace + m_lastFaceTween.ToString() }, delegate {
				SetFaceVisibility(m_lastFaceTween, false);
				SetFaceIdleVisibility(true);
				SetNextIdleFace();
			});
		}

		private void StopPrevFaceTween() {
			if (m_lastFaceTween < 0) {
				return;
			}

			SetFaceVisibility(m_lastFaceTween, false);
			m_tweener.StopTween(m_tweenFace + m_lastFaceTween.ToString());
		}

		public void OnShowBlock() {
			SetNextFaceTween(m_faceNormal, 0, 2);
		}

		/// <summary>
		/// Drops any pending delay, hides both the playing and the scheduled face, shows the idle
		/// face and resets both indices to -1.
		/// </summary>
		public void StopAll() {
			m_tweener.Stop();
			m_timerTweenFace = null;
			SetFaceVisibility(m_lastFaceTween, false);
			SetFaceVisibility(m_nextFaceTween, false);
			SetFaceIdleVisibility(true);
			m_nextFaceTween = -1;
			m_lastFaceTween = -1;
		}

		private void SetFaceVisibility(int index, bool isVisible) {
			if (index >= 0) {
				m_faces[index].SetActive(isVisible);
			}
		}

		private void SetFaceIdleVisibility(bool isVisible) {
			m_faceIdle.SetActive(isVisible);
		}
	}

}
