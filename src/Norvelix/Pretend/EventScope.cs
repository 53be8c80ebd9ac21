namespace Norvelix.Pretend {
	// How far an event goes: a broadcast reaches every component of the scene.
	public enum EventScope { Scene }
}
