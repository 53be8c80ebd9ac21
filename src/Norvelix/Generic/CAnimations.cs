/*
 * Serialized frame lists keyed by id, and a player that sets an Image's sprite from the time since
 * an id was picked; looping anims wrap, others hold their last frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix.Generic {
	[Serializable]
	public class AnimData {
		public string m_id;
		public Sprite[] m_frames;
		public bool m_loop;
	}

	// Frame animations of an Image, chosen by id.
	public class CAnimations {
		private AnimData[] m_anims;
		private Image m_target;
		private float m_frameTime;
		private AnimData m_current;
		private float m_elapsed;

		public CAnimations(AnimData[] anims, Image target, float frameTime) {
			m_anims = anims;
			m_target = target;
			m_frameTime = frameTime;
		}

		public void SetAnim(string id) {
			// An unknown id gives null, and Play then does nothing until a known id is set.
			m_current = Array.Find(m_anims, anim => anim.m_id == id);
			m_elapsed = 0f;
			Play(0f);
		}

		public void Play(float dt) {
			if (m_current == null) {
				return;
			}
			m_elapsed += dt;
			// With a frame time of 0.1 and 3 frames, 0.35 s gives frame 3: a loop shows 3 % 3 = 0,
			// otherwise frame 2 stays.
			int frame = (int)(m_elapsed / m_frameTime);
			int count = m_current.m_frames.Length;
			m_target.sprite = m_current.m_frames[m_current.m_loop ? frame % count : Math.Min(frame, count - 1)];
		}
	}
}
