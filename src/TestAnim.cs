using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Target for an animation event that logs when the empress animation ends.
/// </summary>
public class TestAnim : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    public void EmpressAnimOver() {
        Debug.Log("empress anim over called");
    }
}
