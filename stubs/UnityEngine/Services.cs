// Stand-in for Unity's static services: Debug, Time, Input, PlayerPrefs, Application, Resources (engine, plain stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message?.ToString() ?? "Null"); }
		/// <summary>
		/// Warnings and errors go to the same log as Log and are told apart only by their text
		/// prefix, not by a log type as in Unity.
		/// </summary>
		public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	public static class Time
	{
		static float dt, t, ut;

		public static float deltaTime { get { return Engine.InFixed ? fixedDeltaTime : dt; } }
		public static float time { get { return t; } }
		public static float realtimeSinceStartup { get { return ut; } }
		public static int frameCount { get; private set; }
		/// <summary>
		/// The value is fixed at 0.02 and can't be set, while Unity lets fixedDeltaTime be changed.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get; set; } = 1;

		internal static void Advance(float frame)
		{
			frameCount++;
			dt = frame * timeScale;
			t += dt;
			ut += frame;
		}

		internal static void Reset()
		{
			dt = t = ut = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keyQueue = new HashSet<KeyCode>();
		internal static readonly Queue<(bool down, Vector3 pos)> pointerQueue = new Queue<(bool, Vector3)>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), lastDown = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool press, pressEdge, releaseEdge;
		static Vector3 pos, lastPos;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Only button 0 is ever pressed, so any other button always gives false, unlike Unity's
		/// mouse buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressEdge; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && releaseEdge; }
		public static Vector3 mousePosition { get { return pos; } }
		/// <summary>
		/// The single pointer doubles as touch 0 while it is pressed and on the frame it is
		/// released. Unity keeps mouse input out of touchCount.
		/// </summary>
		public static int touchCount { get { return press || releaseEdge ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || touchCount == 0)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			TouchPhase phase = pressEdge ? TouchPhase.Began : releaseEdge ? TouchPhase.Ended : pos != lastPos ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { position = pos, phase = phase };
		}

		// A pressed key is down for one frame (GetKeyDown), released the next (GetKeyUp).
		internal static void BeginFrame()
		{
			up = new HashSet<KeyCode>(lastDown.Except(keyQueue));
			down = new HashSet<KeyCode>(keyQueue);
			lastDown = down;
			keyQueue.Clear();
			lastPos = pos;
			bool was = press;
			if (pointerQueue.Count > 0)
			{
				(press, pos) = pointerQueue.Dequeue();
			}
			pressEdge = press && !was;
			releaseEdge = !press && was;
		}

		internal static void EndFrame()
		{
			down = new HashSet<KeyCode>();
			up.Clear();
			pressEdge = releaseEdge = false;
			lastPos = pos;
		}

		internal static void Reset()
		{
			keyQueue.Clear();
			pointerQueue.Clear();
			lastDown.Clear();
			EndFrame();
			press = false;
			pos = lastPos = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// Kept in a JSON file at Engine.PrefsPath, written on every change.
	public static class PlayerPrefs
	{
		internal static string path;
		static Dictionary<string, object> data;

		internal static void Open(string file)
		{
			path = file;
			data = null;
		}

		static Dictionary<string, object> D
		{
			get
			{
				if (data == null)
				{
					data = new Dictionary<string, object>();
					if (path != null && File.Exists(path))
					{
						foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
						{
							data[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : p.Value.Type == JTokenType.Float ? (float)p.Value : (string)p.Value;
						}
					}
				}
				return data;
			}
		}

		static void Set(string key, object value)
		{
			if (!D.TryGetValue(key, out object old) || !Equals(old, value))
			{
				D[key] = value;
				Save();
			}
		}

		static T Get<T>(string key, T defaultValue) { return D.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		/// <summary>
		/// Unity's GetFloat(key, defaultValue) overload is absent here, so a missing key always
		/// gives 0.
		/// </summary>
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return D.ContainsKey(key); }

		public static void DeleteAll()
		{
			D.Clear();
			Save();
		}

		public static void Save()
		{
			if (path != null && data != null)
			{
				File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
			}
		}
	}

	// The platforms the host's --platform takes.
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		/// <summary>
		/// Unity's ReachableViaCarrierDataNetwork (1) has no member here.
		/// </summary>
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
		public static string persistentDataPath { get { return Engine.DataPath; } }

		/// <summary>
		/// The address is only logged and never opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("OpenURL: " + url); }

		public static void Quit()
		{
			Engine.Log("Quit");
			Engine.QuitRequested = true;
		}

		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

		internal static void Reset()
		{
			prefabs.Clear();
			cache.Clear();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// A prefab the host registered under that path, or a ScriptableObject read from <ResourcesPath>/<path>.json.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab) && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				return prefab;
			}
			if (!typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
			{
				// Any other asset type, such as a Texture or Sprite, gives null here, where Unity
				// would load it from a Resources folder.
				return null;
			}
			if (!cache.TryGetValue((path, systemTypeInstance), out Object asset))
			{
				string file = Path.Combine(Root(), path + ".json");
				if (File.Exists(file))
				{
					asset = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file), systemTypeInstance, settings);
					asset.name = Path.GetFileName(path);
				}
				cache[(path, systemTypeInstance)] = asset;
			}
			return asset;
		}

		/// <summary>
		/// Nothing is freed. The ScriptableObject cache is kept, and the operation comes back
		/// already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		// The game's data assets are copied beside the program by its build.
		static string Root()
		{
			return Path.Combine(AppContext.BaseDirectory, "Resources");
		}

		// A string names the asset to load; anything else is the asset written in place.
		sealed class AssetReference : JsonConverter
		{
			public override bool CanWrite { get { return false; } }
			public override bool CanConvert(Type objectType) { return true; }
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return reader.TokenType == JsonToken.String ? Load((string)reader.Value, objectType) : serializer.Deserialize(reader, objectType);
			}
		}

		// Public fields and [SerializeField] private ones, as Unity serializes them; properties left out.
		sealed class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				var fields = new List<MemberInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				{
					fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField))));
				}
				return fields;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				// An asset field (or list of them) may name another asset, as a scene's reference does.
				Type t = p.PropertyType, item = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
				if (typeof(ScriptableObject).IsAssignableFrom(t)) p.Converter = new AssetReference();
				else if (item != null && typeof(ScriptableObject).IsAssignableFrom(item)) p.ItemConverter = new AssetReference();
				return p;
			}

			protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
			{
				IList<JsonProperty> props = base.CreateProperties(type, memberSerialization);
				if (typeof(ScriptableObject).IsAssignableFrom(type))
				{
					props.Add(base.CreateProperty(typeof(Object).GetProperty("name"), memberSerialization));
				}
				return props;
			}
		}
	}
}
