/*
 * Gives scene controllers the engine and a lookup of the scene's other controllers by type.
 */
using Norvelix.Modular;

namespace Norvelix.Core {
	public interface ISceneStarter {
		CEngine Engine { get; }
		T GetController<T>() where T : class;
	}
}
