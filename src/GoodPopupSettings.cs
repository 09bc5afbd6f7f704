/*
 * Copies the audio controller's sound-effect and music settings into two toggles at Start.
 * SfxToggle and BgmxToggle write each toggle's value back to the controller.
 */
using UnityEngine;

public class GoodPopupSettings : GoodPopupWindow
{
    [SerializeField]
    private UIToggle sfx;
    [SerializeField]
    private UIToggle bgmx;

    public void Start()
    {
        sfx.value = AudioController.Instance.sfxSetting;
        bgmx.value = AudioController.Instance.bgmSetting;
    }
    
    void OnDisable()
    {
    }

	public void OnSpawned()
	{
	}

    public void SfxToggle ()
    {
        AudioController.Instance.SetSFXSetting (sfx.value);
    }

    public void BgmxToggle ()
    {
        AudioController.Instance.SetBGMSetting (bgmx.value);
    }
}
