/*
 * A singleton MonoBehaviour made on first use that keeps one instance per system type; the first
 * read of Instance builds an "Engine" object that survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix.Modular {
	// Holds the systems (made on first use) across scene loads.
	public class CEngine : MonoBehaviour {
		private static CEngine s_instance;

		private Dictionary<Type, object> m_systems = new Dictionary<Type, object>();

		public static CEngine Instance {
			get {
				// Unity's null check is also true for a destroyed engine, so a new one is made and
				// its systems start empty.
				if (s_instance == null) {
					GameObject engine = new GameObject("Engine");
					DontDestroyOnLoad(engine);
					s_instance = engine.AddComponent<CEngine>();
				}
				return s_instance;
			}
		}

		public T GetSystem<T>() where T : class, new() {
			object system;
			if (!m_systems.TryGetValue(typeof(T), out system)) {
				system = new T();
				m_systems.Add(typeof(T), system);
			}
			return (T)system;
		}
	}
}
