/*
 * GamePersisters calls Init and then StartPersister once, on first request, and Save on each
 * persister in SaveAll, always with the shared serializer.
 */
namespace Norvelix.Serialization {
	public interface IPersister {
		void Init(IDataSerializer serializer);
		void Reset(IDataSerializer serializer);
		void Save(IDataSerializer serializer);
		void StartPersister(GamePersisters persisters);
	}

	public interface IPersister<T> : IPersister {
	}

	public interface IDataSerializer {
		// Null where there is no file.
		T Load<T>(string path) where T : class;
		void Save<T>(T data, string path);
	}
}
