using UnityEngine;

namespace ShockUI
{
	/// <summary>
	/// A notification popup or cover, known by its object's name. Its buttons call OnButton.
	/// </summary>
	public class ShockNotification : MonoBehaviour
	{
		[SerializeField]
		private UILabel title;
		[SerializeField]
		private UILabel body;

		public void SetTexts(string titleText, string bodyText)
		{
			if (titleText != null)
			{
				title.text = titleText;
			}
			body.text = bodyText;
		}

		/// <summary>
		/// Hands the pressed button's name to the manager's callback.
		/// </summary>
		public void OnButton()
		{
			ShockNotificationManager.Instance.Pressed(UIButton.current.name);
		}
	}
}
