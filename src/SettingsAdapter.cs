/*
 * Opens the settings popup: button 0 closes it, and button 1 loads the how-to-play screen.
 */
using UnityEngine;
using UnityEngine.Events;

public class SettingsAdapter : MonoBehaviour {

	public void Settings()
	{
		ElnovexSingleton<Elnovex.GoodPopupManager>.instance.ShowGenericPopup("Settings-Popup", string.Empty, string.Empty, string.Empty, string.Empty, new UnityAction<int>(OnButtonCallback), null);
	}

	public void OnButtonCallback(int index)
	{
		if(index == 0)
		{
			Debug.Log(index);
			ElnovexSingleton<Elnovex.GoodPopupManager>.instance.HidePopup();
		}
		if(index == 1)
		{
			WindowAdapter.Instance.LoadHowToPlay();
		}
	}
}
