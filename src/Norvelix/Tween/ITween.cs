namespace Norvelix.Tween {
	public interface ITween {
		string Id { get; }
		ITween Start();
		// True while running.
		bool UpdateTween(float dt);
	}
}
