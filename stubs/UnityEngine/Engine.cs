// Stand-in only, not a Unity API: the player loop, messages, object registry and host-facing controls of the UnityEngine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the registries of objects, behaviours, coroutines, delayed invokes and queued
	/// destroys, and drives them one frame at a time through Frame. Each frame advances time, sends
	/// Start to newly enabled behaviours, runs as many FixedUpdate and physics steps as the
	/// accumulated time covers, then Update, coroutines, delayed invokes, animators, LateUpdate and
	/// end-of-frame coroutines, and then carries out due destroys, pending scene changes and list
	/// compaction. Messages are found by reflection and cached per type and name. Build holds Awake
	/// and OnEnable back until its whole callback has run, Clone makes Instantiate copies by
	/// reflection, and Reset destroys the live roots and clears the registries and host settings.
	/// </summary>
	public static class Engine
	{
		enum Phase { None, Start, Fixed, Update, Late, End }

		sealed class Msg
		{
			public MethodInfo m;
			public Type arg;
		}

		internal sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public bool done;
		}

		// Host-facing settings.
		public static float FrameTime = 1f / 60f;
		public static Action<string> Log = Console.Error.WriteLine;
		public static bool QuitRequested;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string DataPath = Environment.CurrentDirectory;
		public static string PrefsPath { get { return PlayerPrefs.path; } set { PlayerPrefs.Open(value); } }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<(Object o, float at)> doomed = new List<(Object, float)>();
		static List<MonoBehaviour> starts = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), Msg> msgs = new Dictionary<(Type, string), Msg>();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static int buildDepth;
		static float fixedAcc;
		static Phase phase;
		internal static bool InFixed { get { return phase == Phase.Fixed; } }

		// Every live GameObject of the loaded scenes, inactive ones too, in creation order.
		public static List<GameObject> AllObjects { get { return Live().ToList(); } }

		public static void RegisterScene(string name, Action build) { SceneBook.builders[name] = build; }
		public static void RegisterPrefab(string path, GameObject prefab) { Resources.prefabs[path] = prefab; }
		public static void PressKey(KeyCode key) { Input.keyQueue.Add(key); }
		public static void SetPointer(bool down, Vector3 screenPos) { Input.pointerQueue.Enqueue((down, screenPos)); }

		// Runs build with Awake/OnEnable held back, then sends Awake to all, then OnEnable to all, in creation order.
		public static void Build(Action build)
		{
			buildDepth++;
			try
			{
				build();
			}
			finally
			{
				buildDepth--;
			}
			if (buildDepth == 0)
			{
				Activate(behaviours.ToList());
			}
		}

		// Takes a hierarchy out of every scene: it becomes a template for Instantiate and never receives messages.
		public static GameObject AsPrefab(GameObject root)
		{
			root.transform.SetParent(null, true);
			root.home = SceneBook.prefabs;
			Refresh(root, true);
			return root;
		}

		public static void SetFocus(bool focus)
		{
			foreach (MonoBehaviour b in behaviours.ToList())
			{
				if (b.awoken && Wakeable(b))
				{
					Dispatch(b, "OnApplicationFocus", focus);
					Dispatch(b, "OnApplicationPause", !focus);
				}
			}
		}

		/// <summary>True while a WWW request is out.</summary>
		public static bool Waiting { get { return WWW.Busy; } }

		// One frame of the player loop.
		public static void Frame()
		{
			WWW.Pace(FrameTime);
			Input.BeginFrame();
			Time.Advance(FrameTime);
			phase = Phase.Start;
			RunStarts();
			fixedAcc += Time.deltaTime;
			while (fixedAcc >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAcc -= Time.fixedDeltaTime;
				phase = Phase.Fixed;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			phase = Phase.Start;
			RunStarts();
			phase = Phase.Update;
			Each("Update");
			Resume();
			RunInvokes();
			Animator.Tick();
			phase = Phase.Late;
			Each("LateUpdate");
			phase = Phase.End;
			Resume();
			phase = Phase.None;
			ProcessDestroys();
			SceneBook.ProcessPending();
			Compact();
			Input.EndFrame();
		}

		public static void Reset()
		{
			// The previous player quits: its objects get OnDisable and OnDestroy, as on Unity's quit.
			foreach (GameObject g in objects.Where(x => !x.destroyed && x.transform.parent == null).ToList())
			{
				DestroyNow(g);
			}
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				g.comps.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			starts.Clear();
			Collider.all.Clear();
			Rigidbody.all.Clear();
			Camera.all.Clear();
			Animator.all.Clear();
			Physics.Reset();
			SceneBook.Reset();
			Resources.Reset();
			Input.Reset();
			Time.Reset();
			PlayerPrefs.Open(null);
			Random.Reset();
			// Reset sets a fixed 1080 by 1920 screen whatever the host is, where Unity reports the
			// real display size.
			Screen.width = 1080;
			Screen.height = 1920;
			FrameTime = 1f / 60f;
			QuitRequested = false;
			Platform = RuntimePlatform.Android;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			DataPath = Environment.CurrentDirectory;
			buildDepth = 0;
			fixedAcc = 0;
			phase = Phase.None;
		}

		internal static void Register(GameObject g)
		{
			g.home = SceneBook.CreationScene();
			objects.Add(g);
		}

		internal static bool InLoadedScene(GameObject g)
		{
			SceneBook.Data h = g.transform.root.go.home;
			return h != null && h.isLoaded;
		}

		internal static IEnumerable<GameObject> Live()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject g = objects[i];
				if (!g.destroyed && InLoadedScene(g))
				{
					yield return g;
				}
			}
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in Live().Where(g => g.activeInHierarchy).ToList())
			{
				if (type.IsInstanceOfType(g))
				{
					yield return g;
				}
				foreach (Component c in g.comps)
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			if (!name.Contains('/'))
			{
				return Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			}
			string[] parts = name.TrimStart('/').Split('/', 2);
			foreach (GameObject g in Live().Where(g => g.transform.par == null && g.name == parts[0] && g.activeInHierarchy))
			{
				Transform t = g.transform.Find(parts[1]);
				if (t != null && t.go.activeInHierarchy)
				{
					return t.go;
				}
			}
			return null;
		}

		// Brings the behaviours of go (and its descendants) in line with their active/enabled state.
		internal static void Refresh(GameObject go, bool hierarchy)
		{
			if (go.destroyed)
			{
				return;
			}
			var list = (hierarchy ? go.Tree(true) : new[] { go }).SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in list)
			{
				if (b.isOn && !ShouldRun(b))
				{
					b.isOn = false;
					Dispatch(b, "OnDisable", null);
				}
				if (!b.go.activeInHierarchy)
				{
					b.StopAllCoroutines();
				}
			}
			if (buildDepth == 0)
			{
				Activate(list);
			}
		}

		static bool Wakeable(MonoBehaviour b) { return !b.destroyed && !b.go.destroyed && b.go.activeInHierarchy && InLoadedScene(b.go); }
		static bool ShouldRun(MonoBehaviour b) { return b.awoken && b.enabled && Wakeable(b); }

		static void Activate(List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour b in list)
			{
				if (!b.awoken && Wakeable(b))
				{
					b.awoken = true;
					Dispatch(b, "Awake", null);
				}
			}
			foreach (MonoBehaviour b in list)
			{
				if (!b.isOn && ShouldRun(b))
				{
					b.isOn = true;
					Dispatch(b, "OnEnable", null);
					if (!b.started)
					{
						starts.Add(b);
					}
				}
			}
		}

		static void RunStarts()
		{
			while (starts.Count > 0)
			{
				List<MonoBehaviour> list = starts;
				starts = new List<MonoBehaviour>();
				foreach (MonoBehaviour b in list)
				{
					if (b.isOn && !b.started && !b.destroyed)
					{
						b.started = true;
						Dispatch(b, "Start", null);
					}
				}
			}
		}

		static void Each(string message)
		{
			for (int i = 0, n = behaviours.Count; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.isOn && b.started && !b.destroyed)
				{
					Msg m = Lookup(b.GetType(), message);
					if (m != null)
					{
						Invoke(b, m, null, true);
					}
				}
			}
		}

		// The method a message of that name reaches: the most derived declaration, private ones included.
		static Msg Lookup(Type type, string name)
		{
			if (msgs.TryGetValue((type, name), out Msg msg))
			{
				return msg;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null)
				{
					ParameterInfo[] ps = m.GetParameters();
					msg = new Msg { m = m, arg = ps.Length == 0 ? null : ps[0].ParameterType };
					break;
				}
			}
			msgs[(type, name)] = msg;
			return msg;
		}

		static object Invoke(MonoBehaviour b, Msg m, object arg, bool runRoutine)
		{
			object result = null;
			try
			{
				object[] args = m.arg == null ? null : new[] { arg ?? (m.arg.IsValueType ? Activator.CreateInstance(m.arg) : null) };
				result = m.m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + m.m.Name + " of class " + b.GetType().Name + ": " + e.Message);
			}
			if (runRoutine && result is IEnumerator routine && !b.destroyed)
			{
				StartRoutine(b, routine, null);
			}
			return result;
		}

		internal static void LogException(Exception e) { Log("Exception: " + e); }

		// Sends a message to b; returns whether b has a method of that name.
		static bool Dispatch(MonoBehaviour b, string name, object arg)
		{
			Msg m = Lookup(b.GetType(), name);
			if (m != null)
			{
				Invoke(b, m, arg, true);
			}
			return m != null;
		}

		// Calls the method and hands back what it returned (StartCoroutine by name).
		internal static object Call(MonoBehaviour b, string name, object arg)
		{
			Msg m = Lookup(b.GetType(), name);
			return m == null ? null : Invoke(b, m, arg, false);
		}

		internal static bool Send(GameObject go, string name, object arg, bool requireReceiver)
		{
			bool found = false;
			if (!go.destroyed && go.activeInHierarchy && InLoadedScene(go))
			{
				foreach (MonoBehaviour b in go.comps.OfType<MonoBehaviour>().ToList())
				{
					if (!b.destroyed)
					{
						found |= Dispatch(b, name, arg);
					}
				}
			}
			if (!found && requireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
			return found;
		}

		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine, string method)
		{
			if (routine == null)
			{
				return null;
			}
			if (b.go == null || !b.go.activeInHierarchy || b.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, root = routine, method = method };
			c.stack.Push(routine);
			b.routines.Add(c);
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					c.done = true;
					return;
				}
				if (c.done)
				{
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w)
				{
					c.until = Time.time + w.seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.frame = phase != Phase.None && phase != Phase.End ? Time.frameCount : Time.frameCount + 1;
				}
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForEndOfFrame _:
					return phase == Phase.End && Time.frameCount >= c.frame;
				case WaitForSeconds _:
					return phase == Phase.Update && Time.frameCount > c.frame && Time.time >= c.until;
				case AsyncOperation op:
					return phase == Phase.Update && Time.frameCount > c.frame && op.isDone;
				case Coroutine other:
					return phase == Phase.Update && other.done;
				default:
					return phase == Phase.Update && Time.frameCount > c.frame;
			}
		}

		static void Resume()
		{
			for (int i = 0, n = routines.Count; i < n; i++)
			{
				Coroutine c = routines[i];
				if (!c.done && c.owner.destroyed)
				{
					c.done = true;
				}
				if (!c.done && Ready(c))
				{
					Step(c);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour b, string method, float time)
		{
			if (Lookup(b.GetType(), method) == null)
			{
				Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { owner = b, method = method, due = Time.time + time });
		}

		static void RunInvokes()
		{
			for (int i = 0, n = invokes.Count; i < n; i++)
			{
				InvokeEntry e = invokes[i];
				e.done |= e.owner.destroyed;
				if (!e.done && Time.time >= e.due)
				{
					e.done = true;
					Dispatch(e.owner, e.method, null);
				}
			}
		}

		internal static void QueueDestroy(Object o, float t)
		{
			if (o != null)
			{
				doomed.Add((o, Time.time + t));
			}
		}

		static void ProcessDestroys()
		{
			for (int round = 0; round < 16; round++)
			{
				var due = doomed.Where(d => d.at <= Time.time).ToList();
				if (due.Count == 0)
				{
					return;
				}
				doomed.RemoveAll(d => d.at <= Time.time);
				due.ForEach(d => DestroyNow(d.o));
			}
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed)
			{
				return;
			}
			if (o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			var tree = o is GameObject g ? g.Tree(true).ToList() : new List<GameObject>();
			var comps = o is Component one ? new List<Component> { one } : tree.SelectMany(x => x.comps).ToList();
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>())
			{
				if (b.isOn)
				{
					b.isOn = false;
					Dispatch(b, "OnDisable", null);
				}
			}
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>())
			{
				if (b.awoken && !b.destroyed)
				{
					Dispatch(b, "OnDestroy", null);
				}
			}
			o.destroyed = true;
			tree.ForEach(x => x.destroyed = true);
			foreach (Component c in comps)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b)
				{
					b.StopAllCoroutines();
				}
			}
			if (o is Component dead && dead.go != null)
			{
				dead.go.comps.Remove(dead);
			}
			if (o is GameObject root && root.transform.par != null)
			{
				root.home = root.transform.root.go.home;
				root.transform.par.kids.Remove(root.transform);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			routines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in behaviours)
			{
				b.routines.RemoveAll(c => c.done);
			}
			invokes.RemoveAll(i => i.done);
			Collider.all.RemoveAll(c => c.destroyed);
			Rigidbody.all.RemoveAll(c => c.destroyed);
			Camera.all.RemoveAll(c => c.destroyed);
			Animator.all.RemoveAll(c => c.destroyed);
		}

		// Instantiate: a deep copy of the hierarchy, with references inside it pointed at the copies.
		internal static Object Clone(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				Object copy = (Object)New(original.GetType());
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = CopyTree(src.transform, map);
			foreach (var pair in map.ToList())
			{
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map);
				}
				if (pair.Key is Behaviour on)
				{
					((Behaviour)pair.Value).on = on.on;
				}
			}
			root.name = src.name + "(Clone)";
			root.transform.position = src.transform.position;
			root.transform.rotation = src.transform.rotation;
			Refresh(root, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(Transform t, Dictionary<object, object> map)
		{
			var g = new GameObject(t.go.name) { tag = t.go.tag };
			g.SetActiveQuiet(t.go.activeSelf);
			Transform nt = g.transform;
			map[t.go] = g;
			map[t] = nt;
			nt.localPosition = t.localPosition;
			nt.localRotation = t.localRotation;
			nt.localScale = t.localScale;
			foreach (Component c in t.go.comps.Skip(1).Where(c => !c.destroyed))
			{
				var nc = (Component)New(c.GetType());
				g.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform kid in t.kids)
			{
				Transform nk = CopyTree(kid, map).transform;
				nk.par = nt;
				nt.kids.Add(nk);
			}
			return g;
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Instance fields copied by Instantiate: up the class chain, leaving out the engine's own bookkeeping.
		static FieldInfo[] Fields(Type type)
		{
			if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
			{
				var list = new List<FieldInfo>();
				// Unity's Instantiate copies only serialized fields, which are public ones and
				// those marked [SerializeField]; here private and unmarked fields are copied too,
				// and only [NonSerialized] and delegate-typed fields are left out.
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
				}
				fieldCache[type] = fields = list.ToArray();
			}
			return fields;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null)
			{
				return null;
			}
			if (map.TryGetValue(v, out object done))
			{
				return done;
			}
			Type t = v.GetType();
			// A listener on a copied component is rebuilt on the copy, as Unity remaps persistent listeners.
			if (v is Delegate d && d.Target != null && map.TryGetValue(d.Target, out object target))
			{
				return Delegate.CreateDelegate(t, target, d.Method);
			}
			if (v is Object || t.IsValueType || v is string)
			{
				return v;
			}
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++)
				{
					na.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v)
				{
					nl.Add(CopyValue(e, map));
				}
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate))
			{
				object n = New(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			// Any other reference, such as a Dictionary or an instance of a class without
			// [Serializable], ends up shared by the original and the copy; Unity does not
			// serialize such fields, so its copy keeps whatever its own construction gave it.
			return v;
		}
	}
}
