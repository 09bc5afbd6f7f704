// Stand-in for EasyTouch's EasyTouchTrigger (touch input package): on a tap, sends each receiver its method.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouchTrigger : MonoBehaviour
{
	private readonly List<KeyValuePair<GameObject, string>> receivers = new List<KeyValuePair<GameObject, string>>();

	// Host-facing: the scene's receiver and method for a tap.
	public void AddReceiver(GameObject receiver, string method)
	{
		receivers.Add(new KeyValuePair<GameObject, string>(receiver, method));
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			foreach (KeyValuePair<GameObject, string> r in receivers.ToArray())
			{
				if (r.Key != null)
				{
					r.Key.SendMessage(r.Value);
				}
			}
		}
	}
}
