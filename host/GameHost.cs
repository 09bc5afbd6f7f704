using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public class HostOptions
	{
		public string PrefsPath = "player.prefs.json";
		public string FacebookUser = "Player";
		public string Platform = "Android";
		public bool Offline;
		public string FacebookLogin;
		public List<string> FacebookFriends = new List<string>();
		public bool ShowLog;
	}

	/// <summary>
	/// Unity's player's part: builds the persistent objects, loads Title, and runs the player's commands
	/// with frames between them. Tests drive the same class.
	/// </summary>
	public class GameHost
	{
		public const float Frame = 1f / 60f;
		readonly HostOptions options;
		readonly StringBuilder output = new StringBuilder();
		public readonly List<string> Log = new List<string>();
		Vector3 pointer;

		public GameHost(HostOptions options)
		{
			this.options = options;
		}

		public bool Quit { get; private set; }

		public void Start()
		{
			Engine.Reset();
			Engine.PrefsPath = Path.GetFullPath(options.PrefsPath);
			// Files the game writes beside its data (the tweaker's charsettings.txt) go beside the prefs.
			Engine.DataPath = Path.GetDirectoryName(Engine.PrefsPath);
			Engine.Platform = Enum.Parse<RuntimePlatform>(options.Platform);
			if (options.Offline) Engine.InternetReachability = NetworkReachability.NotReachable;
			Engine.Log = line =>
			{
				Log.Add(line);
				if (options.ShowLog) Console.Error.WriteLine(line);
			};
			Scenes.Register(options);
			SceneManager.LoadScene("Title");
			// The title's start asks the network (the location check): its answer comes while the title shows.
			for (int i = 0; i < 300 && (i < 3 || Engine.Waiting); i++) Engine.Frame();
		}

		public string TakeOutput()
		{
			string text = output.ToString();
			output.Clear();
			return text;
		}

		/// <summary>Runs one command line and returns what it printed.</summary>
		public string Run(string line)
		{
			Execute(line);
			return TakeOutput();
		}

		public void Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return;
			string rest = line.Trim().Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "click": Click(rest); break;
				case "type": Type(words[1], rest.Substring(words[1].Length).Trim()); break;
				case "toggle": Toggle(rest); break;
				case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1], true)); Wait(Frame); break;
				case "touch": Touch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
				case "release": Engine.SetPointer(false, pointer); Wait(Frame); break;
				case "focus": Engine.SetFocus(bool.Parse(words[1])); Wait(Frame); break;
				case "load": Load(words[1], rest.Substring(words[1].Length).Trim()); break;
				case "show": Show(); break;
				case "prefs": Prefs(); break;
				case "call": Call(words.Skip(1).ToArray()); break;
				case "server": Server(words[1], words.Length > 2 ? words[2] : null); break;
				case "quit": Quit = true; break;
				default: output.AppendLine("unknown command: " + words[0]); break;
			}
		}

		public void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Frame));
			for (int i = 0; i < frames && !Quit; i++)
			{
				Engine.Frame();
				if (Engine.QuitRequested)
				{
					output.AppendLine("the game quit");
					Quit = true;
				}
			}
		}

		/// <summary>
		/// The active object of that name, the newest first (popups stand over the screen). A name may
		/// carry its parents, as in <c>Booster00/buy</c>.
		/// </summary>
		public GameObject Find(string name)
		{
			string[] path = name.Split('/');
			return Engine.AllObjects.LastOrDefault(go => go.activeInHierarchy && Named(go.transform, path));
		}

		static bool Named(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			{
				if (t == null || t.name != path[i]) return false;
			}
			return true;
		}

		GameObject Target(string name)
		{
			GameObject go = Find(name);
			if (go == null) output.AppendLine("no active object named " + name);
			return go;
		}

		void Click(string name)
		{
			// A finger comes at the earliest a frame after the object shows.
			Wait(Frame);
			GameObject go = Target(name);
			if (go == null) return;
			bool tappable = go.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod("OnClick", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.EmptyTypes, null) != null);
			if (tappable)
			{
				// NGUI's camera and Mad Level Manager send the tap to the object under the finger.
				go.SendMessage("OnClick");
				Wait(Frame);
				return;
			}
			// A world object: a tap at its place on the screen.
			Camera cam = Camera.main;
			pointer = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
			Engine.SetPointer(true, pointer);
			Wait(Frame);
			Engine.SetPointer(false, pointer);
			Wait(Frame);
		}

		/// <summary>The subscription server's side of the network: stopped, back, or slow by S seconds.</summary>
		void Server(string what, string seconds)
		{
			switch (what)
			{
				case "stop": SubscriptionServer.Server.Stop(); break;
				case "start": SubscriptionServer.Server.Start(); break;
				case "delay": SubscriptionServer.Server.Delay = TimeSpan.FromSeconds(double.Parse(seconds, CultureInfo.InvariantCulture)); break;
			}
		}

		/// <summary>Starts a scene as the level icon that leads to it would, with its level arguments.</summary>
		void Load(string scene, string arguments)
		{
			MadLevelManager.MadLevel.arguments = arguments;
			SceneManager.LoadScene(scene);
			Wait(Frame);
		}

		void Touch(float x, float y)
		{
			pointer = new Vector3(x * Screen.width, y * Screen.height, 0);
			Engine.SetPointer(true, pointer);
			Wait(Frame);
		}

		void Type(string name, string text)
		{
			GameObject go = Target(name);
			if (go == null) return;
			go.GetComponentInChildren<UIInput>().value = text;
			Wait(Frame);
		}

		void Toggle(string name)
		{
			GameObject go = Target(name);
			if (go == null) return;
			UIToggle toggle = go.GetComponentInChildren<UIToggle>();
			toggle.value = !toggle.value;
			Wait(Frame);
		}

		/// <summary>The screen as text: scenes, the popup, active labels and buttons.</summary>
		public void Show()
		{
			var scenes = new List<string>();
			for (int i = 0; i < SceneManager.sceneCount; i++) scenes.Add(SceneManager.GetSceneAt(i).name);
			output.AppendLine("scenes: " + string.Join(", ", scenes) + " (active: " + SceneManager.GetActiveScene().name + ")");
			var manager = UnityEngine.Object.FindObjectOfType<Elnovex.GoodPopupManager>();
			if (manager != null && manager.currentPopup != null) output.AppendLine("popup: " + manager.currentPopup.name);
			var notifications = UnityEngine.Object.FindObjectOfType<ShockUI.ShockNotificationManager>();
			if (notifications != null && notifications.popup != null) output.AppendLine("notification: " + notifications.popup.name);
			foreach (GameObject go in Engine.AllObjects.Where(g => g.activeInHierarchy))
			{
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) output.AppendLine("label " + go.name + ": " + label.text);
				MadLevelManager.MadText text = go.GetComponent<MadLevelManager.MadText>();
				if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) output.AppendLine("label " + go.name + ": " + text.text);
				UISprite sprite = go.GetComponent<UISprite>();
				if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) output.AppendLine("sprite " + go.name + ": " + sprite.spriteName);
				UITexture texture = go.GetComponent<UITexture>();
				if (texture != null && texture.mainTexture != null) output.AppendLine("image " + go.name);
				UIButton button = go.GetComponent<UIButton>();
				if (button != null) output.AppendLine("button " + go.name + (button.isEnabled ? "" : " (disabled)"));
				UIInput input = go.GetComponent<UIInput>();
				if (input != null) output.AppendLine("input " + go.name + ": " + input.value);
				UIToggle toggle = go.GetComponent<UIToggle>();
				if (toggle != null) output.AppendLine("toggle " + go.name + ": " + (toggle.value ? "on" : "off"));
			}
		}

		void Prefs()
		{
			if (File.Exists(Engine.PrefsPath)) output.AppendLine(File.ReadAllText(Engine.PrefsPath));
		}

		/// <summary>What the editor's inspector buttons or the debug options panel would call.</summary>
		void Call(string[] words)
		{
			int dot = words[0].LastIndexOf('.');
			string typeName = words[0].Substring(0, dot), methodName = words[0].Substring(dot + 1);
			System.Type type = typeof(GameController).Assembly.GetTypes().FirstOrDefault(t => t.FullName == typeName || t.Name == typeName);
			MethodInfo method = type?.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == words.Length - 1);
			if (method == null)
			{
				output.AppendLine("no method " + words[0]);
				return;
			}
			object target = null;
			if (!method.IsStatic)
			{
				target = typeof(Component).IsAssignableFrom(type)
					? UnityEngine.Object.FindObjectOfType(type)
					: type.GetProperty("Current", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) ?? Activator.CreateInstance(type);
				if (target == null)
				{
					output.AppendLine("no active " + typeName);
					return;
				}
			}
			object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			try
			{
				object result = method.Invoke(target, args);
				if (result != null) output.AppendLine(result.ToString());
			}
			catch (TargetInvocationException e)
			{
				// As the engine does for a script's exception: logged, and the player goes on.
				Engine.Log("Exception: " + e.InnerException);
			}
			Wait(Frame);
		}
	}
}
