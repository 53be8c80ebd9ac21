// Stand-in for the Unity engine (host): Object, GameObject, Component, MonoBehaviour and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool m_dead;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b) => a is null ? b is null || b.m_dead : b is null ? a.m_dead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is null ? m_dead : ReferenceEquals(this, o);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		/// <summary>
		/// Destroy takes effect at once, detaching and marking the object dead; Unity delays it
		/// until after the current Update loop and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is GameObject g) {
				g.transform.Detach();
				Kill(g);
			} else if (o is Component c) {
				c.gameObject.m_components.Remove(c);
				c.m_dead = true;
			} else {
				o.m_dead = true;
			}
		}

		static void Kill(GameObject g) {
			g.m_dead = true;
			foreach (Component c in g.m_components) {
				c.m_dead = true;
			}
			foreach (Transform t in g.transform.m_children) {
				Kill(t.gameObject);
			}
		}

		/// <summary>
		/// The mark goes on the object's root, so a child keeps its whole tree; Unity applies
		/// DontDestroyOnLoad only to root objects and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) {
			((o as GameObject) ?? ((Component)o).gameObject).transform.root.gameObject.m_keep = true;
		}

		// Copies the hierarchy, then the fields (references inside it pointed at the copies), then awakes the copy.
		public static T Instantiate<T>(T original) where T : Object {
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = (original as GameObject) ?? ((Component)(Object)original).gameObject;
			GameObject copy = CloneTree(src, null, map);
			copy.name += "(Clone)";
			foreach (KeyValuePair<object, object> p in map) {
				if (p.Key is Behaviour b) {
					((Behaviour)p.Value).enabled = b.enabled;
					CopyFields(b, p.Value, map);
				}
			}
			if (!Host.s_building) {
				Host.AwakeTree(copy);
			}
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map) {
			GameObject n = new GameObject(g.name);
			RectTransform s = (RectTransform)g.transform, d = (RectTransform)n.transform;
			map[g] = n;
			map[s] = d;
			n.m_active = g.m_active;
			d.m_pos = s.m_pos;
			d.m_scale = s.m_scale;
			d.m_euler = s.m_euler;
			d.m_size = s.m_size;
			if (parent != null) {
				d.Detach();
				d.Attach(parent);
			}
			foreach (Component c in g.m_components) {
				if (c != s) {
					map[c] = n.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				}
			}
			foreach (Transform t in s.m_children) {
				CloneTree(t.gameObject, d, map);
			}
			return n;
		}

		// Stub components copy their own state; project types what Unity serializes.
		static void CopyFields(object src, object dst, Dictionary<object, object> map) {
			for (Type t = src.GetType(); t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((stub || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.Name.Contains('<')) && !f.IsDefined(typeof(NonSerializedAttribute))
						&& Copy(f.GetValue(src), map, out object v)) {
						f.SetValue(dst, v);
					}
				}
			}
		}

		static bool Copy(object v, Dictionary<object, object> map, out object r) {
			r = v;
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType) {
				return true;
			}
			if (v is Object o) {
				if (map.TryGetValue(o, out object m)) {
					r = m;
				}
				return true;
			}
			Type t = v.GetType();
			if (v is Array a) {
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					if (Copy(a.GetValue(i), map, out object e)) {
						na.SetValue(e, i);
					}
				}
				r = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) {
					nl.Add(Copy(e, map, out object c) ? c : null);
				}
				r = nl;
				return true;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) {
				return false;
			}
			r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, r, map);
			return true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true, m_keep;

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) {
			this.name = name;
			// Every object gets a RectTransform and starts as a root, while Unity gives a new
			// GameObject a plain Transform.
			Host.s_roots.Add(Attach(new RectTransform()));
		}

		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)m_components[0];
		public GameObject gameObject => this;

		public void SetActive(bool value) {
			m_active = value;
			if (value && !Host.s_building) {
				Host.AwakeTree(this);
			}
		}

		internal T Attach<T>(T c) where T : Component {
			c.gameObject = this;
			m_components.Add(c);
			if (c is Behaviour b) {
				Host.s_behaviours.Add(b);
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in m_components) {
				if (c is T t) {
					return t;
				}
			}
			return default;
		}

		public T AddComponent<T>() where T : Component {
			foreach (RequireComponent r in typeof(T).GetCustomAttributes<RequireComponent>()) {
				if (!m_components.Exists(c => r.m_type.IsInstanceOfType(c))) {
					Attach((Component)Activator.CreateInstance(r.m_type));
				}
			}
			// Awake then runs for every behaviour in this object's tree not yet awoken, or waits
			// for the scene load while it builds; Unity awakes only the new component at once.
			T n = Attach(Activator.CreateInstance<T>());
			if (!Host.s_building) {
				Host.AwakeTree(this);
			}
			return n;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default;
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> list) {
			if (!includeInactive && !g.activeInHierarchy) {
				return;
			}
			foreach (Component c in g.m_components) {
				if (c is T t) {
					list.Add(t);
				}
			}
			foreach (Transform child in g.transform.m_children) {
				Collect(child.gameObject, includeInactive, list);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		internal bool m_awoken, m_started;

		public bool enabled { get; set; } = true;
		internal bool Running => !m_dead && enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {}
}
