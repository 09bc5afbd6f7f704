using UnityEngine;

public class AttachedSFXScript : MonoBehaviour {

	[DarkTonic.MasterAudio.SoundGroupAttribute]
	public string[] sfxToPlay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlaySFX()
	{
		// Integer Random.Range excludes the top, so any entry may play; sfxToPlay must not be
		// empty.
		int sfxIndex = Random.Range (0, sfxToPlay.Length);
		DarkTonic.MasterAudio.MasterAudio.PlaySound (sfxToPlay [sfxIndex]);
	}

	public void ShowShine()
	{
        FindObjectOfType<GameController>().ShowRays();
        

    }
}
