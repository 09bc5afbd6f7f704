using UnityEngine;

/// <summary>
/// Opens a partner game's store page.
/// </summary>
public class CrossPromotions : MonoBehaviour
{
	public void LaunchOtherApp(string bundleId)
	{
		Application.OpenURL("market://details?id=" + bundleId);
	}
}
