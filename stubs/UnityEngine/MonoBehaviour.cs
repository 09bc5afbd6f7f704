// Stand-in for Unity's UnityEngine.MonoBehaviour, coroutines and yield instructions (engine, plain stand-in).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		internal override void Attached() { Engine.behaviours.Add(this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var e = Engine.Call(this, methodName, value) as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartRoutine(this, e, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { routines.ForEach(c => c.done |= c.root == routine); }
		// Unity stops the first running coroutine of that name only.
		public void StopCoroutine(string methodName)
		{
			Coroutine first = routines.Find(c => !c.done && c.method == methodName);
			if (first != null)
			{
				first.done = true;
			}
		}
		public void StopAllCoroutines() { routines.ForEach(c => c.done = true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.invokes.ForEach(i => i.done |= i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.invokes.ForEach(i => i.done |= i.owner == (object)this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone is kept. Unity's progress, allowSceneActivation and completed event are
		/// absent.
		/// </summary>
		public bool isDone { get; internal set; }
	}
}
