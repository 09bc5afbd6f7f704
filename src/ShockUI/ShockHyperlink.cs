using UnityEngine;

namespace ShockUI
{
	/// <summary>
	/// Opens url when tapped.
	/// </summary>
	public class ShockHyperlink : MonoBehaviour
	{
		public string url;

		void OnClick()
		{
			Application.OpenURL(url);
		}
	}
}
