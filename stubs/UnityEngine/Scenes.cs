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

	public struct Scene
	{
		internal readonly Scenes.Data d;

		internal Scene(Scenes.Data d) { this.d = d; }

		public string name { get { return d?.name; } }
		public bool isLoaded { get { return d != null && d.isLoaded; } }
		public int buildIndex { get { return d == null ? -1 : d.buildIndex; } }
		public bool IsValid() { return d != null; }

		public GameObject[] GetRootGameObjects()
		{
			Scenes.Data data = d;
			return Engine.objects.Where(g => !g.destroyed && g.transform.par == null && g.home == data).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.d == b.d; }
		public static bool operator !=(Scene a, Scene b) { return a.d != b.d; }
		public override bool Equals(object o) { return o is Scene s && s.d == d; }
		public override int GetHashCode() { return d == null ? 0 : d.GetHashCode(); }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static int sceneCount { get { return Scenes.loaded.Count; } }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Scenes.Request(sceneName, mode, null); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			return Scenes.Request(sceneName, mode, op) ? op : null;
		}

		[Obsolete("Use SceneManager.UnloadSceneAsync.")]
		public static bool UnloadScene(string sceneName)
		{
			Scenes.Data d = Scenes.Loaded(sceneName);
			return d != null && Scenes.Unload(d);
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			Scenes.Data d = Scenes.Loaded(sceneName);
			if (d == null)
			{
				return null;
			}
			var op = new AsyncOperation();
			Scenes.unloads.Add((d, op, Time.frameCount));
			return op;
		}

		[Obsolete("Use SceneManager.sceneCount and SceneManager.GetSceneAt(int index) to loop the all scenes instead.")]
		public static Scene[] GetAllScenes() { return Scenes.loaded.Select(d => new Scene(d)).ToArray(); }

		public static Scene GetSceneAt(int index) { return new Scene(Scenes.loaded[index]); }
		public static Scene GetSceneByName(string name) { return new Scene(Scenes.Loaded(name)); }
		public static Scene GetActiveScene() { return new Scene(Scenes.active); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded || scene.d == Scenes.prefabs || scene.d == Scenes.ddol)
			{
				Debug.LogError("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded.");
				return false;
			}
			Scenes.SetActive(scene.d);
			return true;
		}

		internal static void RaiseLoaded(Scenes.Data d, LoadSceneMode mode) { sceneLoaded?.Invoke(new Scene(d), mode); }
		internal static void RaiseUnloaded(Scenes.Data d) { sceneUnloaded?.Invoke(new Scene(d)); }
		internal static void RaiseActive(Scenes.Data from, Scenes.Data to) { activeSceneChanged?.Invoke(new Scene(from), new Scene(to)); }

		internal static void ClearEvents()
		{
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
		}
	}
}

namespace UnityEngine
{
	// Scene bookkeeping behind SceneManager: registered builders, loaded scenes, pending loads.
	internal static class Scenes
	{
		internal sealed class Data
		{
			public string name;
			public int buildIndex = -1;
			public bool isLoaded;
		}

		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<Data> loaded = new List<Data>();
		internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> loads = new List<(string, LoadSceneMode, AsyncOperation, int)>();
		internal static readonly List<(Data d, AsyncOperation op, int frame)> unloads = new List<(Data, AsyncOperation, int)>();
		internal static Data active, building;
		internal static Data ddol = new Data { name = "DontDestroyOnLoad", isLoaded = true };
		internal static readonly Data prefabs = new Data { name = "Prefabs" };

		static Scenes() { Reset(); }

		internal static void Reset()
		{
			builders.Clear();
			loaded.Clear();
			loads.Clear();
			unloads.Clear();
			building = null;
			ddol = new Data { name = "DontDestroyOnLoad", isLoaded = true };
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
				if (l.op == null || (Time.frameCount > l.frame && l.op.allowSceneActivation))
				{
					loads.Remove(l);
					Load(l.name, l.mode);
					if (l.op != null)
					{
						l.op.isDone = true;
					}
				}
			}
			foreach (var u in unloads.ToList())
			{
				if (Time.frameCount > u.frame)
				{
					unloads.Remove(u);
					Unload(u.d);
					u.op.isDone = true;
				}
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			var d = new Data { name = name, buildIndex = builders.Keys.ToList().IndexOf(name), isLoaded = true };
			if (mode == LoadSceneMode.Single)
			{
				foreach (Data old in loaded.ToList())
				{
					Drop(old);
				}
			}
			loaded.Add(d);
			Data was = active;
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
			if (was != active)
			{
				SceneManager.RaiseActive(was, active);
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
				SetActive(loaded[0]);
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
			SceneManager.RaiseUnloaded(d);
		}

		internal static void SetActive(Data d)
		{
			Data was = active;
			active = d;
			if (was != d)
			{
				SceneManager.RaiseActive(was, d);
			}
		}
	}
}
