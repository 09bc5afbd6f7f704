using UnityEngine;

/// <summary>
/// Button hook that returns to area select.
/// </summary>
public class LeaderboardListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ReturnToAreaSelect()
	{
		WindowAdapter.Instance.LoadAreaSelect();
	}
}
