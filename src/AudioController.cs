/*
 * Keeps a single persistent audio object that stores the sound-effect and music on/off choices in
 * PlayerPrefs as 1 or 0 and applies them to MasterAudio. Awake keeps the first instance and
 * destroys later copies. Start then reads the saved values through SFXSetting and BGMSetting. Each
 * of these falls back to on when no key exists and routes through the matching setter, so the
 * stored value, the public flag and the audio state stay in step.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class AudioController : ElnovexSingleton<MonoBehaviour> {

    public bool sfxSetting;
    public bool bgmSetting;

    public static AudioController Instance { get; private set;  }

    public void Awake() {
        if (Instance != null && Instance != this) {
            Destroy(this.gameObject);
        }
        else {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // Use this for initialization
    void Start() {
        SFXSetting();
        BGMSetting();
    }

    public void SetSFXSetting(bool newVal) {
        sfxSetting = newVal;
        if (sfxSetting) {
            PlayerPrefs.SetInt("SFXSetting", 1);
        }
        else {
            PlayerPrefs.SetInt("SFXSetting", 0);
        }
        // Sound effects are switched through the mixer mute flag: on unmutes the mixer and off
        // mutes it.
        MasterAudio.MixerMuted = !newVal;
    }

    public void SetBGMSetting(bool newVal) {
        bgmSetting = newVal;
        if (bgmSetting) {
            PlayerPrefs.SetInt("BGMSetting", 1);
            // Music on means a fixed playlist volume of 0.3, not full volume; off sets it to 0.
            MasterAudio.PlaylistMasterVolume = 0.3f;
        }
        else {
            PlayerPrefs.SetInt("BGMSetting", 0);
            MasterAudio.PlaylistMasterVolume = 0;
        }
    }

    public void BGMSetting() {
        if (PlayerPrefs.HasKey("BGMSetting")) {
            int bgmPlayerpref = PlayerPrefs.GetInt("BGMSetting");
            if (bgmPlayerpref == 0) {
                bgmSetting = false;
            }
            else {
                bgmSetting = true;
            }
            SetBGMSetting(bgmSetting);
        }
        else {
            SetBGMSetting(true);
        }
        Debug.Log("bgmSetting : " + bgmSetting);
    }

    public void SFXSetting() {
        if (PlayerPrefs.HasKey("SFXSetting")) {
            int sfxPlayerpref = PlayerPrefs.GetInt("SFXSetting");
            if (sfxPlayerpref == 0) {
                sfxSetting = false;
            }
            else {
                sfxSetting = true;
            }
            SetSFXSetting(sfxSetting);
        }
        else {
            PlayerPrefs.SetInt("SFXSetting", 1);
            SetSFXSetting(true);
        }
        Debug.Log("sfxSetting : " + sfxSetting);
    }
}
