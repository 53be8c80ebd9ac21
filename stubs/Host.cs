// Stand-in for the Unity engine (host): the frame loop, Time, Screen, Application, Debug, Resources, Sprite, Camera, RectTransformUtility, attributes, Assertions and scene loading.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<Transform> s_roots = new List<Transform>();
		internal static List<Behaviour> s_behaviours = new List<Behaviour>();
		internal static bool s_building;
		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		public static IReadOnlyList<GameObject> Roots => s_roots.ConvertAll(t => t.gameObject);

		public static void Reset() {
			foreach (Transform t in s_roots.ToArray()) {
				Object.Destroy(t.gameObject);
			}
			s_behaviours.Clear();
			EventSystems.EventSystem.s_data = null;
			Time.time = 0;
			Time.deltaTime = 0;
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds * 30); i > 0; i--) {
				Frame(1f / 30);
			}
		}

		// Behaviours added during the frame start on the next one.
		public static void Frame(float dt) {
			// Only Awake, Start and Update are sent; Unity also sends OnEnable, OnDisable,
			// FixedUpdate, LateUpdate and OnDestroy.
			Time.deltaTime = dt;
			Time.time += dt;
			s_behaviours.RemoveAll(b => b.m_dead);
			Behaviour[] all = s_behaviours.ToArray();
			foreach (Behaviour b in all) {
				if (!b.m_awoken && !b.m_dead && b.gameObject.activeInHierarchy) {
					Awake(b);
				}
			}
			foreach (Behaviour b in all) {
				if (b.m_awoken && !b.m_started && b.Running) {
					b.m_started = true;
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in all) {
				if (b.m_started && b.Running) {
					Call(b, "Update");
				}
			}
		}

		internal static void AwakeTree(GameObject g) {
			foreach (Component c in g.m_components.ToArray()) {
				if (c is Behaviour b && !b.m_awoken && !b.m_dead && g.activeInHierarchy) {
					Awake(b);
				}
			}
			foreach (Transform t in g.transform.m_children.ToArray()) {
				AwakeTree(t.gameObject);
			}
		}

		static void Awake(Behaviour b) {
			b.m_awoken = true;
			Call(b, "Awake");
		}

		// Unity's messages may be private: look them up on the class and its bases.
		static void Call(Behaviour b, string message) {
			if (!s_methods.TryGetValue((b.GetType(), message), out MethodInfo m)) {
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_methods[(b.GetType(), message)] = m;
			}
			m?.Invoke(b, null);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen {
		/// <summary>
		/// The size defaults to 640 by 960 and can be set, while Unity's Screen.width and height
		/// are read-only and report the real display.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public static class Application {
		static string s_path;

		public static string persistentDataPath {
			get {
				// The folder is created on each read and the path can be set, while Unity's
				// persistentDataPath is read-only.
				s_path ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dravatia");
				Directory.CreateDirectory(s_path);
				return s_path;
			}
			set => s_path = value;
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine("log: " + message);
	}

	public static class Resources {
		// One sprite per PNG file, sized from the IHDR chunk.
		public static T[] LoadAll<T>(string path) where T : Object {
			List<T> list = new List<T>();
			// Assets come from a Resources folder beside the program and only as sprites, while
			// Unity's LoadAll returns every asset of type T under the path.
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (Directory.Exists(dir)) {
				string[] files = Directory.GetFiles(dir, "*.png");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files) {
					byte[] h = new byte[24];
					using (FileStream s = File.OpenRead(f)) {
						s.ReadExactly(h);
					}
					list.Add((T)(Object)Sprite.Create(Path.GetFileNameWithoutExtension(f), BinaryPrimitives.ReadInt32BigEndian(h.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(h.AsSpan(20))));
				}
			}
			return list.ToArray();
		}
	}

	public class Sprite : Object {
		public Rect rect { get; private set; }

		public static Sprite Create(string name, float width, float height) => new Sprite { name = name, rect = new Rect(0, 0, width, height) };
	}

	public class Camera {}

	public static class RectTransformUtility {
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			Vector2 d = screenPoint - (Vector2)rect.position;
			Vector3 s = rect.lossyScale;
			localPoint = new Vector2(d.x / s.x, d.y / s.y);
			return true;
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint) {
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		internal Type m_type;

		public RequireComponent(Type type) { m_type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}
}

// A namespace reaches other assemblies only with a type in it.
namespace UnityEngine.Assertions {
	public static class Assert {}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		static Dictionary<string, Action> s_builders = new Dictionary<string, Action>();

		public static void Register(string name, Action build) => s_builders[name] = build;

		// Unloads all but the DontDestroyOnLoad objects; the new scene is awoken once its builder is done.
		public static void LoadScene(string name) {
			// The old objects go and the new scene is built at once, while Unity's LoadScene
			// finishes in the next frame.
			if (!s_builders.TryGetValue(name, out Action build)) {
				Debug.Log("no scene " + name);
				return;
			}
			foreach (Transform t in Host.s_roots.ToArray()) {
				if (!t.gameObject.m_keep) {
					Object.Destroy(t.gameObject);
				}
			}
			Host.s_building = true;
			try {
				build();
			} finally {
				Host.s_building = false;
			}
			foreach (Transform t in Host.s_roots.ToArray()) {
				Host.AwakeTree(t.gameObject);
			}
		}
	}
}
