/*
 * Keeps one persister component per type, each on its own GameObject that survives scene loads,
 * all sharing one JSON serializer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix.Serialization {
	// Engine system: each persister is made, inited and started once, and kept across scene loads.
	public class GamePersisters {
		private IDataSerializer m_serializer = new CJsonSerializer();
		private Dictionary<Type, IPersister> m_persisters = new Dictionary<Type, IPersister>();

		public T GetPersister<T>() where T : Component, IPersister {
			IPersister persister;
			if (!m_persisters.TryGetValue(typeof(T), out persister)) {
				GameObject holder = new GameObject(typeof(T).Name);
				UnityEngine.Object.DontDestroyOnLoad(holder);
				persister = holder.AddComponent<T>();
				// Stored before Init and StartPersister, so a request for this type made during
				// start gets this instance rather than a second one.
				m_persisters.Add(typeof(T), persister);
				persister.Init(m_serializer);
				persister.StartPersister(this);
			}
			return (T)persister;
		}

		/// <summary>
		/// Saves only the persisters that have been requested so far.
		/// </summary>
		public void SaveAll() {
			foreach (IPersister persister in m_persisters.Values) {
				persister.Save(m_serializer);
			}
		}
	}
}
