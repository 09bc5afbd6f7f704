using UnityEngine;

namespace ShockUI
{
	/// <summary>
	/// The form of the popup showing: its input fields by name and a status line.
	/// </summary>
	public class ShockForm : MonoBehaviour
	{
		public static ShockForm current;

		public string GetInputValue(string field)
		{
			return string.Empty;
		}

		public void UpdateStatus(string text)
		{
		}
	}
}
