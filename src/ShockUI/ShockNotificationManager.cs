using System;
using PathologicalGames;
using UnityEngine;

namespace ShockUI
{
	/// <summary>
	/// Shows the named notification popups and covers, spawned from its pool by prefab name. A
	/// popup's callback gets the name of the button pressed. A cover shown for -1 seconds stays
	/// until hidden.
	/// </summary>
	public class ShockNotificationManager : Singleton<ShockNotificationManager>
	{
		public ShockNotification popup;

		[SerializeField]
		private SpawnPool pool;

		private ShockNotification cover;
		private Action<string> callback;

		public void ShowPopup(string name, string body, Action<string> callback)
		{
			ShowPopup(name, null, body, callback);
		}

		/// <summary>
		/// A null title keeps the prefab's.
		/// </summary>
		public void ShowPopup(string name, string title, string body, Action<string> callback)
		{
			HidePopup(true);
			popup = pool.Spawn(name).GetComponent<ShockNotification>();
			popup.SetTexts(title, body);
			this.callback = callback;
		}

		public void HidePopup(bool instant = false)
		{
			if (popup != null)
			{
				pool.Despawn(popup.transform);
				popup = null;
			}
		}

		public void ShowCover(string name, float seconds)
		{
			HideCover(true);
			cover = pool.Spawn(name).GetComponent<ShockNotification>();
			if (seconds >= 0f)
			{
				Invoke("EndCover", seconds);
			}
		}

		public void HideCover(bool instant)
		{
			CancelInvoke("EndCover");
			if (cover != null)
			{
				pool.Despawn(cover.transform);
				cover = null;
			}
		}

		private void EndCover()
		{
			HideCover(true);
		}

		/// <summary>
		/// A button of the popup showing was pressed.
		/// </summary>
		public void Pressed(string buttonName)
		{
			if (callback != null)
			{
				callback(buttonName);
			}
		}
	}
}
