using System;
using UnityEngine;

namespace ShockUI
{
	/// <summary>
	/// Shows the named notification popups and covers. A popup's callback gets the name of the
	/// button pressed. A cover shown for -1 seconds stays until hidden.
	/// </summary>
	public class ShockNotificationManager : Singleton<ShockNotificationManager>
	{
		public ShockNotification popup;

		public void ShowPopup(string name, string body, Action<string> callback)
		{
		}

		public void ShowPopup(string name, string title, string body, Action<string> callback)
		{
		}

		public void HidePopup(bool instant = false)
		{
		}

		public void ShowCover(string name, float seconds)
		{
		}

		public void HideCover(bool instant)
		{
		}
	}
}
