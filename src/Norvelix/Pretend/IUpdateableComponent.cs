/*
 * Components that implement it get the frame's delta time from the game controller on each update.
 */
namespace Norvelix.Pretend {
	public interface IUpdateableComponent {
		void UpdateComponent(float dt);
	}
}
