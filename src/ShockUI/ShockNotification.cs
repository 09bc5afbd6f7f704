using UnityEngine;

namespace ShockUI
{
	/// <summary>
	/// A notification popup or cover, known by its object's name.
	/// </summary>
	public class ShockNotification : MonoBehaviour
	{
	}
}
