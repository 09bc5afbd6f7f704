using System.Collections;
using UnityEngine;

public class GoodPopupEndScreen : GoodPopupWindow {

    public GameObject bigCollider;

    public GameObject alden;

    public GameObject[] taskList;

    public bool isMoveToNextPosDone = false;

    public float aldenMoveTime = 1.0f;
    public float aldenMoveToMaineTime = 2.0f;

    Vector3 currentPos;
    int prevPos = 0;

    /// <summary>
    /// The big collider is turned off each time the screen is enabled; EnableBigCollider switches
    /// it back on after one second.
    /// </summary>
    void OnEnable() 
    {
        bigCollider.SetActive(false);
        StartCoroutine(EnableBigCollider());
        
        currentPos = alden.transform.position;
        StartCoroutine(OnAldenMoved());
    }

    void Update ()
    {
      
        
    }

    IEnumerator OnAldenMoved()
    {        
        // Waits one second, then ends.
        yield return new WaitForSeconds(1.0f);
        StopCoroutine(OnAldenMoved());
    }

    IEnumerator EnableBigCollider()
    {
        yield return new WaitForSeconds(1.0f);

        bigCollider.SetActive(true);
    }

    
}
