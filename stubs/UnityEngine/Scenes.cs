// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) (engine, plain stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	/// <summary>
	/// Only name and isLoaded exist. Unity's buildIndex, path and GetRootGameObjects are absent.
	/// </summary>
	public struct Scene
	{
		internal readonly SceneBook.Data d;

		internal Scene(SceneBook.Data d) { this.d = d; }

		public string name { get { return d?.name; } }
		public bool isLoaded { get { return d != null && d.isLoaded; } }
	}

	public static class SceneManager
	{
		/// <summary>
		/// This is the only event raised. Unity's sceneUnloaded and activeSceneChanged have no
		/// counterpart here.
		/// </summary>
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount { get { return SceneBook.loaded.Count; } }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { SceneBook.Request(sceneName, mode, null); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			return SceneBook.Request(sceneName, mode, op) ? op : null;
		}

		public static bool UnloadScene(string sceneName)
		{
			SceneBook.Data d = SceneBook.Loaded(sceneName);
			return d != null && SceneBook.Unload(d);
		}

		public static Scene[] GetAllScenes() { return SceneBook.loaded.Select(d => new Scene(d)).ToArray(); }

		public static Scene GetSceneAt(int index) { return new Scene(SceneBook.loaded[index]); }
		public static Scene GetActiveScene() { return new Scene(SceneBook.active); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded || scene.d == SceneBook.prefabs || scene.d == SceneBook.ddol)
			{
				Debug.LogError("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded.");
				return false;
			}
			SceneBook.active = scene.d;
			return true;
		}

		internal static void RaiseLoaded(SceneBook.Data d, LoadSceneMode mode) { sceneLoaded?.Invoke(new Scene(d), mode); }
		internal static void ClearEvents() { sceneLoaded = null; }
	}
}

namespace UnityEngine
{
	// Scene bookkeeping behind SceneManager: registered builders, loaded scenes, pending loads.
	internal static class SceneBook
	{
		internal sealed class Data
		{
			public string name;
			public bool isLoaded;
		}

		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<Data> loaded = new List<Data>();
		internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> loads = new List<(string, LoadSceneMode, AsyncOperation, int)>();
		internal static Data active, building;
		internal static readonly Data ddol = new Data { name = "DontDestroyOnLoad", isLoaded = true };
		internal static readonly Data prefabs = new Data { name = "Prefabs" };

		static SceneBook() { Reset(); }

		internal static void Reset()
		{
			builders.Clear();
			loaded.Clear();
			loads.Clear();
			building = null;
			// The player always starts with a scene open; objects the host makes before its first load live here.
			active = new Data { name = "", isLoaded = true };
			loaded.Add(active);
			SceneManager.ClearEvents();
		}

		internal static Data CreationScene() { return building ?? active; }
		internal static Data Loaded(string name) { return loaded.FirstOrDefault(d => d.name == name); }

		internal static void KeepOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null)
			{
				g.transform.root.gameObject.home = ddol;
			}
		}

		internal static bool Request(string name, LoadSceneMode mode, AsyncOperation op)
		{
			if (!builders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return false;
			}
			loads.Add((name, mode, op, Time.frameCount));
			return true;
		}

		// End of frame: builds the scenes LoadScene asked for this frame and those LoadSceneAsync asked for earlier.
		internal static void ProcessPending()
		{
			foreach (var l in loads.ToList())
			{
				if (l.op == null || Time.frameCount > l.frame)
				{
					loads.Remove(l);
					Load(l.name, l.mode);
					if (l.op != null)
					{
						l.op.isDone = true;
					}
				}
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			var d = new Data { name = name, isLoaded = true };
			if (mode == LoadSceneMode.Single)
			{
				foreach (Data old in loaded.ToList())
				{
					Drop(old);
				}
			}
			loaded.Add(d);
			if (mode == LoadSceneMode.Single)
			{
				active = d;
			}
			Data outer = building;
			building = d;
			try
			{
				Engine.Build(builders[name]);
			}
			finally
			{
				building = outer;
			}
			SceneManager.RaiseLoaded(d, mode);
		}

		internal static bool Unload(Data d)
		{
			if (!d.isLoaded || loaded.Count <= 1)
			{
				Debug.LogWarning("Unloading the last loaded scene " + d.name + " is not supported.");
				return false;
			}
			Drop(d);
			if (active == d)
			{
				active = loaded[0];
			}
			return true;
		}

		static void Drop(Data d)
		{
			foreach (GameObject g in Engine.objects.Where(g => !g.destroyed && g.transform.par == null && g.home == d).ToList())
			{
				Engine.DestroyNow(g);
			}
			d.isLoaded = false;
			loaded.Remove(d);
		}
	}
}
