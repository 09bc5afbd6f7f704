// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (engine, plain stand-in).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[System.Serializable]
	public class UnityEvent
	{
		/// <summary>
		/// Only listeners added at run time exist here; Unity's persistent listeners set in the
		/// inspector are absent.
		/// </summary>
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
			{
				call();
			}
		}
	}
}
