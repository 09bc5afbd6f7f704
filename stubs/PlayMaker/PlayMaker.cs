// Stand-in for HutongGames PlayMaker (state machine package): runs the states, actions and transitions a scene gives it.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RequiredFieldAttribute : Attribute
	{
	}

	public class FsmBool
	{
		public bool Value { get; set; }

		public static implicit operator FsmBool(bool value)
		{
			return new FsmBool { Value = value };
		}
	}

	public class FsmEvent
	{
		public string Name { get; }
	}

	public abstract class FsmStateAction
	{
		public GameObject Owner { get; set; }
		public Fsm Fsm { get; set; }
		public bool Finished { get; set; }

		public void Finish()
		{
			Finished = true;
		}

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		internal FsmStateAction Copy()
		{
			return (FsmStateAction)MemberwiseClone();
		}
	}

	public class Fsm
	{
		internal class State
		{
			public string name;
			public FsmStateAction[] actions;
			public Dictionary<string, string> transitions = new Dictionary<string, string>();
		}

		internal readonly PlayMakerFSM component;
		internal readonly List<State> states = new List<State>();
		private State active;
		private int changes;

		// A copied component gets its own states and actions, made from the original's.
		internal Fsm(PlayMakerFSM component, Fsm original)
		{
			this.component = component;
			if (original == null)
			{
				return;
			}
			foreach (State s in original.states)
			{
				states.Add(new State { name = s.name, actions = Array.ConvertAll(s.actions, a => a.Copy()), transitions = new Dictionary<string, string>(s.transitions) });
			}
		}

		public string ActiveStateName
		{
			get { return active == null ? null : active.name; }
		}

		internal State Find(string stateName)
		{
			State state = states.Find(s => s.name == stateName);
			if (state == null)
			{
				throw new KeyNotFoundException("FSM has no state " + stateName);
			}
			return state;
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null)
			{
				Event(fsmEvent.Name);
			}
		}

		/// <summary>
		/// Only the active state's own transitions are checked; this stub has no global
		/// transitions, unlike PlayMaker.
		/// </summary>
		public void Event(string eventName)
		{
			string target;
			if (active != null && active.transitions.TryGetValue(eventName, out target))
			{
				Enter(Find(target));
			}
		}

		internal void Start()
		{
			if (states.Count > 0)
			{
				Enter(states[0]);
			}
		}

		internal void Stop()
		{
			Exit();
			active = null;
			changes++;
		}

		private void Exit()
		{
			if (active != null)
			{
				Array.ForEach(active.actions, a => a.OnExit());
			}
		}

		// An event sent from an action switches state at once; the old state's remaining actions are then skipped.
		private void Enter(State next)
		{
			Exit();
			active = next;
			int stamp = ++changes;
			foreach (FsmStateAction a in next.actions)
			{
				a.Owner = component.gameObject;
				a.Fsm = this;
				a.Finished = false;
			}
			foreach (FsmStateAction a in next.actions)
			{
				a.OnEnter();
				if (stamp != changes)
				{
					return;
				}
			}
			CheckFinished();
		}

		internal void Update()
		{
			if (active == null)
			{
				return;
			}
			int stamp = changes;
			foreach (FsmStateAction a in active.actions)
			{
				if (!a.Finished)
				{
					a.OnUpdate();
					if (stamp != changes)
					{
						return;
					}
				}
			}
			CheckFinished();
		}

		private void CheckFinished()
		{
			if (Array.TrueForAll(active.actions, a => a.Finished))
			{
				Event("FINISHED");
			}
		}
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	[SerializeField] private Fsm fsm;
	private bool hasStarted;

	public Fsm Fsm
	{
		get
		{
			if (fsm == null || fsm.component != this)
			{
				fsm = new Fsm(this, fsm);
			}
			return fsm;
		}
	}

	// Host-facing: the first state added is the start state.
	public void AddState(string name, params FsmStateAction[] actions)
	{
		Fsm.states.Add(new Fsm.State { name = name, actions = actions });
	}

	public void AddTransition(string fromState, string eventName, string toState)
	{
		Fsm.Find(fromState).transitions[eventName] = toState;
	}

	void Start()
	{
		hasStarted = true;
		Fsm.Start();
	}

	// As PlayMaker's default: disabling leaves the state, enabling again restarts from the start state.
	void OnEnable()
	{
		if (hasStarted)
		{
			Fsm.Start();
		}
	}

	void OnDisable()
	{
		Fsm.Stop();
	}

	void Update()
	{
		Fsm.Update();
	}
}
