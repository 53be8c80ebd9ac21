/*
 * Reads and writes whole files as JSON, with IncludeFields so public fields are written and read,
 * not only properties.
 */
using System.IO;
using System.Text.Json;

namespace Norvelix.Serialization {
	public class CJsonSerializer : IDataSerializer {
		private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

		public T Load<T>(string path) where T : class {
			// A missing file gives null rather than an exception.
			if (!File.Exists(path)) {
				return null;
			}
			return JsonSerializer.Deserialize<T>(File.ReadAllText(path), s_options);
		}

		public void Save<T>(T data, string path) {
			File.WriteAllText(path, JsonSerializer.Serialize(data, s_options));
		}
	}
}
