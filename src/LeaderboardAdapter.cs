using UnityEngine;

/// <summary>
/// Button hook that opens the leaderboards window.
/// </summary>
public class LeaderboardAdapter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Leaderboard()
	{
		WindowAdapter.Instance.LoadLeaderboards();
	}


}
