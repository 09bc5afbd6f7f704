// Stand-in for Unity's UnityEngine.Animator and AnimatorStateInfo (engine, plain stand-in): a current state, its time, triggers and clip events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
	}

	public class Animator : Behaviour
	{
		internal static readonly List<Animator> all = new List<Animator>();
		public float speed = 1;
		string state;
		float time;
		bool stopped;
		int fired;
		Dictionary<string, string> transitions = new Dictionary<string, string>();
		Dictionary<string, List<(float time, string method)>> events = new Dictionary<string, List<(float, string)>>();

		internal override void Attached() { all.Add(this); }

		// Host-facing: what the controller would do on a trigger (the state it leads to).
		public void AddTransition(string trigger, string stateName) { transitions[trigger] = stateName; }

		// Host-facing: a clip event; sent to this GameObject once per entry to the state, when its time passes.
		public void AddEvent(string stateName, float eventTime, string method)
		{
			if (!events.TryGetValue(stateName, out var list))
			{
				events[stateName] = list = new List<(float, string)>();
			}
			list.Add((eventTime, method));
			list.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public void SetTrigger(string name) { Enter(transitions.TryGetValue(name, out string s) ? s : name); }
		public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { Enter(stateName); }

		public void Stop() { stopped = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

		void Enter(string s)
		{
			state = s;
			time = 0;
			fired = 0;
			stopped = false;
		}

		internal static void Tick()
		{
			foreach (Animator a in all.ToList())
			{
				if (!a.destroyed && !a.stopped && a.state != null && a.isActiveAndEnabled && Engine.InLoadedScene(a.go))
				{
					a.Advance(Time.deltaTime * a.speed);
				}
			}
		}

		void Advance(float dt)
		{
			string s = state;
			time += dt;
			if (events.TryGetValue(s, out var list))
			{
				while (fired < list.Count && list[fired].time <= time && state == s && !destroyed)
				{
					var e = list[fired++];
					go.SendMessage(e.method, null, SendMessageOptions.RequireReceiver);
				}
			}
		}
	}
}
