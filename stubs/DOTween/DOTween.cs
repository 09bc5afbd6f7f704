// Stand-in for DOTween's DOTweenAnimation and DOTween.IsTweening (tween package): a tween is a timer that completes after its duration.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
	public static class DOTween
	{
		internal static readonly List<DOTweenAnimation> playing = new List<DOTweenAnimation>();

		// True while a DOTweenAnimation on that GameObject (or its transform) is playing.
		public static bool IsTweening(object target)
		{
			playing.RemoveAll(a => a == null);
			return playing.Exists(a => (object)a.transform == target || (object)a.gameObject == target);
		}
	}

	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public float duration = 1f;
		public bool autoPlay = true;
		public UnityEvent onComplete = new UnityEvent();
		private float elapsed;
		private bool isPlaying;
		private bool isComplete;

		void Start()
		{
			if (autoPlay)
			{
				Play();
			}
		}

		void Update()
		{
			if (!isPlaying)
			{
				return;
			}
			elapsed += Time.deltaTime;
			if (elapsed >= duration)
			{
				SetPlaying(false);
				isComplete = true;
				if (onComplete != null)
				{
					onComplete.Invoke();
				}
			}
		}

		void OnDestroy()
		{
			SetPlaying(false);
		}

		private void SetPlaying(bool value)
		{
			isPlaying = value;
			DOTween.playing.Remove(this);
			if (value)
			{
				DOTween.playing.Add(this);
			}
		}

		// As in DOTween, DOPlay, DOPause and DORewind act on every tween of this GameObject.
		public void DOPlay()
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
			{
				a.Play();
			}
		}

		public void DOPause()
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
			{
				a.SetPlaying(false);
			}
		}

		public void DORewind()
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
			{
				a.SetPlaying(false);
				a.elapsed = 0f;
				a.isComplete = false;
			}
		}

		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
			{
				if (a.id == id)
				{
					a.Play();
				}
			}
		}

		private void Play()
		{
			if (!isComplete)
			{
				SetPlaying(true);
			}
		}
	}
}
