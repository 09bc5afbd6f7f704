using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

/// <summary>
/// Applies the stored sound and music settings again when a scene with this component starts.
/// </summary>
public class AudioAdapter : MonoBehaviour {

    // Use this for initialization
    void Start() {

        Debug.Log("Check audio");
        AudioController.Instance.SFXSetting();
        AudioController.Instance.BGMSetting();
    }

    // Update is called once per frame
    void Update() {

    }
}
