/*
 * Runs scripted scene loading in groups. Each group is a list of load or unload actions,
 * optionally delayed, that a coroutine pops in order; it reports fractional progress and display
 * text, loads scenes additively, and raises an event for each load and one at the end. Start runs
 * group 0, and LoadNextGroup advances to the next group. Two unload coroutines remove every scene
 * above the first, then either load a named scene additively or show a map loading scene and open
 * Level Select through MadLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using EasyEditor;

[System.Serializable]
public class SceneLoadAction {
    public enum Mode {
        Load,
        Unload
    }

    /// <summary>
    /// When set, the scene this action just loaded is made the active scene.
    /// </summary>
    public bool isActiveScene;
    public Mode mode;
    public string sceneName;
    /// <summary>
    /// Seconds the loader waits, after reporting progress, before it carries out this action.
    /// </summary>
    public float afterDelay;
    public string displayText;
}

[System.Serializable]
public class SceneLoaderGroup {
    [SerializeField]
    float progress;

    public List<SceneLoadAction> actions;
    /// <summary>
    /// Index of the next action to pop; nothing here lowers it, so each group is worked through
    /// once.
    /// </summary>
    int currentAction;

    public float Progress {
        get { return progress; }
    }

    public bool IsEmpty {
        get { return currentAction >= actions.Count; }
    }

    public SceneLoadAction Pop() {
        SceneLoadAction action = actions[currentAction];
        currentAction ++;

        // Progress counts actions popped, not finished; popping the second of four gives 0.5
        // before that action runs.
        progress = (float)currentAction / (float)actions.Count;
        return action;
    }
}

public class SceneLoader : MonoBehaviour {
    public delegate void OnSceneLoadingFinishedEvent();
    public delegate void OnSceneLoadedEvent(string scene);
    public delegate void OnSceneUnloadedEvent(string scene);
    public delegate void OnProgressUpdatedEvent(float progress, string text);

    static SceneLoader instance;

    [SerializeField]
    bool startOnAwake;

    int currentGroup;

    public static SceneLoader Instance
    {
        get { return instance; }
    }

    public float Progress  {
        get { return 0; }
    }

    public List<SceneLoaderGroup> sceneActionGroups;

    public static event OnSceneLoadingFinishedEvent OnFinished;
    public static event OnSceneLoadedEvent OnLoaded;
    public static event OnSceneUnloadedEvent OnUnloaded;
    public static event OnProgressUpdatedEvent OnProgressUpdated;

    void Awake () {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        // Started by name so that OnLoadingFinished can stop it by the same name.
        StartCoroutine("CoLoading");
    }

    // Update is called once per frame
    void Update () {

    }

    [Inspector]
    // unload all screens
    public void UnloadAll(float delay = 0) {
        StartCoroutine(CoUnloading(delay));
    }

    [Inspector]
    // unload all screens
    public void UnloadAll(string sceneAtEnd) {
        StartCoroutine(CoUnloading(sceneAtEnd));
    }

    public void Unload(string sceneName) {
        SceneManager.UnloadScene(sceneName);
    }

    public void Load(string sceneName) {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }


    [Inspector]
    public void LoadNextGroup() {
        // currentGroup must stay below the group count, because CoLoading indexes the list
        // directly.
        currentGroup ++;

        StartCoroutine("CoLoading");
    }

    IEnumerator CoUnloading(string sceneAtEnd) {

        // Scenes are unloaded from the most recently loaded down. The one left in the list, the
        // first scene, stays loaded; sceneAtEnd is then loaded beside it.
        List<Scene> sceneList = new List<Scene>(SceneManager.GetAllScenes());
        while (sceneList.Count > 1) {
            Debug.Log("here");
            Scene s = sceneList[sceneList.Count - 1];
            sceneList.Remove(s);
            SceneManager.UnloadScene(s.name);
            // Waits about one frame between unloads.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        Load(sceneAtEnd);
    }

    IEnumerator CoUnloading(float delay) {
        List<Scene> sceneList = new List<Scene>(SceneManager.GetAllScenes());
        // The list is captured before this load, so the map loading scene is not in it and stays
        // loaded while the others are removed.
        SceneManager.LoadScene("LoadingScene(Map)", LoadSceneMode.Additive);

        // Waits at least one frame, even when delay is 0 or negative.
        yield return new WaitForSeconds(Mathf.Max(delay, Time.deltaTime));
        while (sceneList.Count > 1) {
            Scene s = sceneList[sceneList.Count - 1];
            sceneList.Remove(s);
            SceneManager.UnloadScene(s.name);
            yield return new WaitForSeconds(0.15f);
        }

        yield return new WaitForSeconds(1f);
        MadLevelManager.MadLevel.LoadLevelByName("Level Select");
    }

    IEnumerator CoLoading() {
        SceneLoaderGroup sceneGroup = sceneActionGroups[currentGroup];

        while (!sceneGroup.IsEmpty) {
            SceneLoadAction action = sceneGroup.Pop();

            if (OnProgressUpdated != null) {
                OnProgressUpdated(sceneGroup.Progress, action.displayText);
            }

            yield return new WaitForSeconds(action.afterDelay);
            if (action.mode == SceneLoadAction.Mode.Load) {
                // Yielding the async operation resumes the coroutine only once the scene has
                // finished loading.
                yield return SceneManager.LoadSceneAsync(action.sceneName, LoadSceneMode.Additive);

                if (OnLoaded != null) {
                    OnLoaded(action.sceneName);
                }

                if (action.isActiveScene) {
                    // The newest scene, at index sceneCount - 1, is taken as the one just loaded.
                    SceneManager.SetActiveScene(SceneManager.GetSceneAt(SceneManager.sceneCount - 1));
                }
            } else {
                SceneManager.UnloadScene(action.sceneName);
            }
        }
        // One frame passes before OnFinished is raised.
        yield return null;

        if (OnFinished != null) {
            OnFinished();
        }
    }

    public void OnLoadingFinished() {
        StopCoroutine("CoLoading");
    }

}
