/*
 * Waits for the scene loader to finish, then stops its loading coroutine and destroys the loader's
 * object 0.2 seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoaderListener : MonoBehaviour {
    public string unloadScene;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable () {
        // Removing before adding keeps a re-enabled listener from subscribing twice.
        SceneLoader.OnFinished -= OnSceneLoadingFinished;
        SceneLoader.OnFinished += OnSceneLoadingFinished;
    }

    void OnDisable () {
        SceneLoader.OnFinished -= OnSceneLoadingFinished;
    }

    void OnDestroy() {
        SceneLoader.OnFinished -= OnSceneLoadingFinished;
    }

    void OnSceneLoadingFinished() {
        SceneLoader.Instance.OnLoadingFinished();
        Invoke("Unload", 0.2f);
    }

    public void Unload() {
        Destroy(FindObjectOfType<SceneLoader>().gameObject);
    }
}
