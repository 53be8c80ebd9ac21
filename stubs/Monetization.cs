// Stand-in for the ad service (Norvelix.Monetization): no ads are shown and no reward is ever given.
using System;
using System.Collections.Generic;

namespace Norvelix.Monetization {
	public class AdSystem {
		Dictionary<Type, object> m_managers = new Dictionary<Type, object>();

		public T GetManager<T>() where T : class, new() {
			if (!m_managers.TryGetValue(typeof(T), out object m)) {
				m_managers[typeof(T)] = m = new T();
			}
			return (T)m;
		}
	}

	public class AdRewardManager {}

	public interface IRewardAdListener {
		void OnRewarded();
	}
}
