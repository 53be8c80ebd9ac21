// Stand-in for the Unity engine (host): Transform and RectTransform (anchors and pivot always at the centre, no rotation in geometry).
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_pos, m_scale = Vector3.one, m_euler;

		public Transform parent => m_parent;
		public Transform root => m_parent == null ? this : m_parent.root;
		public int childCount => m_children.Count;

		public Vector3 localPosition { get => m_pos; set => m_pos = value; }
		public Vector3 localScale { get => m_scale; set => m_scale = value; }
		public Vector3 localEulerAngles { get => m_euler; set => m_euler = value; }
		public Vector3 lossyScale => m_parent == null ? m_scale : Mul(m_parent.lossyScale, m_scale);

		public Vector3 position {
			// position ignores every rotation, unlike Unity, where a parent's rotation also turns
			// the child's local offset into world space.
			get => m_parent == null ? m_pos : m_parent.position + Mul(m_parent.lossyScale, m_pos);
			set {
				if (m_parent == null) {
					m_pos = value;
				} else {
					Vector3 d = value - m_parent.position, s = m_parent.lossyScale;
					m_pos = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
				}
			}
		}

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		public Transform GetChild(int index) => m_children[index];

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 world = position;
			Detach();
			Attach(p);
			if (worldPositionStays) {
				position = world;
			}
			if (!Host.s_building) {
				Host.AwakeTree(gameObject);
			}
		}

		public void SetAsLastSibling() {
			List<Transform> siblings = m_parent == null ? Host.s_roots : m_parent.m_children;
			siblings.Remove(this);
			siblings.Add(this);
		}

		internal void Detach() {
			(m_parent == null ? Host.s_roots : m_parent.m_children).Remove(this);
			m_parent = null;
		}

		internal void Attach(Transform p) {
			m_parent = p;
			(p == null ? Host.s_roots : p.m_children).Add(this);
		}
	}

	public class RectTransform : Transform {
		internal Vector2 m_size = new Vector2(100, 100);

		public Vector2 anchoredPosition { get => m_pos; set => m_pos = new Vector3(value.x, value.y, m_pos.z); }
		public Vector2 sizeDelta { get => m_size; set => m_size = value; }
		/// <summary>
		/// rect is always centred on the pivot here; in Unity its offset follows the pivot.
		/// </summary>
		public Rect rect => new Rect(-m_size.x / 2, -m_size.y / 2, m_size.x, m_size.y);
	}
}
