using UnityEngine;

namespace Norvelix.UI {
	public class SwipeEventData {
		// The move since the last swipe event, in screen pixels.
		public Vector2 Delta;
		public Vector2 Position;
	}
}
