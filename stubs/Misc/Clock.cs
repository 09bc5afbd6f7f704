// Stand-in for Gamelogic's Clock and IClockListener (utility package): a countdown driven by Update().
using System.Collections.Generic;
using UnityEngine;

namespace Gamelogic
{
	public interface IClockListener
	{
		void OnSecondsChanged(int seconds);
		void OnTimeOut();
	}

	// A new clock is paused at zero; Reset sets the time left and keeps the paused state.
	public class Clock
	{
		private readonly List<IClockListener> listeners = new List<IClockListener>();
		private float time;
		private bool timedOut;

		public bool IsPaused { get; private set; } = true;

		// Whole seconds left, rounded up.
		public int TimeInSeconds
		{
			get { return Mathf.CeilToInt(time); }
		}

		public void AddClockListener(IClockListener listener)
		{
			listeners.Add(listener);
		}

		public void Reset(float startTime)
		{
			time = startTime;
			timedOut = false;
		}

		public void Unpause()
		{
			IsPaused = false;
		}

		public void Update()
		{
			if (IsPaused || timedOut)
			{
				return;
			}
			int before = TimeInSeconds;
			time = Mathf.Max(time - Time.deltaTime, 0f);
			if (TimeInSeconds != before)
			{
				listeners.ForEach(l => l.OnSecondsChanged(TimeInSeconds));
			}
			if (time <= 0f)
			{
				timedOut = true;
				listeners.ForEach(l => l.OnTimeOut());
			}
		}
	}
}
