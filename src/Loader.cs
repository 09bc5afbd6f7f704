/*
 * Loads the "Game" scene additively behind a loading screen that shows a random tip, and hides the
 * WindowAdapter object meanwhile. After loading, the window is handed to GameController and the
 * loader elements are hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour {

	public GameObject[] loaderElements;
	private WindowAdapter window;
	public Animator anneAnimator;
	public string[] loadingText;
	public UILabel loadingLabel;

	void Start () 
	{
		window = FindObjectOfType<WindowAdapter>();

		if(window != null)
		{
			window.gameObject.SetActive(false);
		}

		// Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 may be
		// chosen; an empty array throws here.
		loadingLabel.text = loadingText[UnityEngine.Random.Range(0, loadingText.Length)];

		StartCoroutine("LoadGameAsync");
	}
	

	IEnumerator LoadGameAsync()
	{
		AsyncOperation ao = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);
		yield return ao;

		GameController gc = FindObjectOfType<GameController>();
		// Stats stay hidden until CallGameStart shows them again; LoadingAnimation can also call
		// that method.
		gc.gameStatsGroup.SetActive(false);

		CallGameStart();
	}

	public void CallGameStart()
	{
		GameController gc = FindObjectOfType<GameController>();

		if(gc != null)
		{
			gc.window = window;
		}


		foreach(GameObject o in loaderElements)
		{
			o.SetActive(false);
		}

		if(gc != null)
			gc.gameStatsGroup.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
