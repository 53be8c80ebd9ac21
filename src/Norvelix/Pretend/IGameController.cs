/*
 * Lets components send an event to the whole scene through their controller.
 */
namespace Norvelix.Pretend {
	public interface IGameController {
		void BroadcastEvent(BaseSenderEv ev);
	}
}
