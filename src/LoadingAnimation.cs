using UnityEngine;

/// <summary>
/// Animation-event target that ends the loading screen.
/// </summary>
public class LoadingAnimation : MonoBehaviour {

	public Loader loader;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void HideLoadingScreen()
	{
		loader.CallGameStart();
	}
}
