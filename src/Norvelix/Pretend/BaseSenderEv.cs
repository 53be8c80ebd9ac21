/*
 * An event sent to components: an event id and an optional sender id that receivers compare
 * against.
 */
using System;

namespace Norvelix.Pretend {
	[Serializable]
	public class BaseSenderEv {
		public string m_senderId;
		public string m_eventId;

		/// <summary>
		/// The sender id stays null, so this event matches only receivers with no sender filter.
		/// </summary>
		public BaseSenderEv(string eventId) {
			m_eventId = eventId;
		}

		public BaseSenderEv(string senderId, string eventId) {
			m_senderId = senderId;
			m_eventId = eventId;
		}

		public BaseSenderEv(BaseSenderEv other) {
			m_senderId = other.m_senderId;
			m_eventId = other.m_eventId;
		}
	}
}
