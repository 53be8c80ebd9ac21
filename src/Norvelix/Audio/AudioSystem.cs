using System;
using System.Collections.Generic;

namespace Norvelix.Audio {
	// Engine system holding the audio managers (made on first use).
	public class AudioSystem {
		private Dictionary<Type, object> m_managers = new Dictionary<Type, object>();

		public T GetManager<T>() where T : class, new() {
			object manager;
			if (!m_managers.TryGetValue(typeof(T), out manager)) {
				manager = new T();
				m_managers.Add(typeof(T), manager);
			}
			return (T)manager;
		}
	}
}
