/*
 * Calls a scene starter makes on its controllers: init, then start, then a per-frame update.
 */
namespace Norvelix.Core {
	public interface ISceneController {
		void InitSceneController(ISceneStarter sceneStarter);
		void StartSceneController(ISceneStarter sceneStarter);
		void UpdateSceneController(float dt);
	}
}
