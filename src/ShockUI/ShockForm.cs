using System;
using UnityEngine;

namespace ShockUI
{
	/// <summary>
	/// The form of the popup showing: its input fields by name and a status line.
	/// </summary>
	public class ShockForm : MonoBehaviour
	{
		public static ShockForm current;

		[SerializeField]
		private UILabel status;

		void OnEnable()
		{
			current = this;
		}

		public string GetInputValue(string field)
		{
			return Array.Find(GetComponentsInChildren<UIInput>(), input => input.name == field).value;
		}

		public void UpdateStatus(string text)
		{
			status.text = text;
		}
	}
}
