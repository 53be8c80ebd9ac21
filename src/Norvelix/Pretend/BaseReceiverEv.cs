using System;

namespace Norvelix.Pretend {
	[Serializable]
	public class BaseReceiverEv {
		public string m_senderId;
		public string m_eventId;

		// exact false: the sent event id need only begin with this one (a family of events).
		public bool Matches(BaseSenderEv ev, EventScope scope, bool exact = true) {
			if (string.IsNullOrEmpty(m_eventId) || ev.m_eventId == null) {
				return false;
			}
			if (!string.IsNullOrEmpty(m_senderId) && m_senderId != ev.m_senderId) {
				return false;
			}
			return exact ? ev.m_eventId == m_eventId : ev.m_eventId.StartsWith(m_eventId);
		}
	}
}
