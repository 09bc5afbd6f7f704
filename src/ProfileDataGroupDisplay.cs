/*
 * Builds the friends leaderboard rows once FBHolder has parsed the score list. While enabled, it
 * listens for FBHolder.OnParseResult, and Init then spawns up to three ranked rows from the pooled
 * "facebookUser" prefab. The player's own row is marked by matching the name saved in PlayerPrefs.
 * If the player is not among those rows, ScoreResult adds a separate row for them, and the grid is
 * repositioned. OnShareApp fires when the list has exactly one entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class ProfileDataGroupDisplay : MonoBehaviour
{
    public delegate void ShareAppDelegate();

    public static event ShareAppDelegate OnShareApp;

    [SerializeField]
    public List<ProfileDataDisplay> displays;
    [SerializeField]
    public UIGrid grid;
    [SerializeField]
    public IDictionary<string,object> _friends;
    [SerializeField]
    public List<string>_User;

    bool foundUser;
    ProfileDataDisplay userDisplay;

    public List<object> FBFriends;
    /// <summary>
    /// Copies FBHolder's list reference on first read; once FBFriends is set, a later reassignment
    /// of friendsList is not seen here.
    /// </summary>
    public List<object> fbFriends
    {
        get
        {
            if (FBFriends == null)
            {
                FBFriends = FBHolder.instance.friendsList;
            }
            return FBFriends;
        }
    }
    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled group from
    /// rebuilding rows.
    /// </summary>
    void OnEnable()
    {
        FBHolder.OnParseResult += OnParseResult;

    }
    void OnDisable()
    {
        FBHolder.OnParseResult -= OnParseResult;
    }

    public void Init ()
    {
        // Example: five entries spawn three rows, one entry spawns one row and raises OnShareApp,
        // and zero entries spawn none.
        if (fbFriends.Count > 3)
        {
            Spawn(3);
        }
        else if(fbFriends.Count <= 3)
        {
            Spawn(fbFriends.Count);
            if(fbFriends.Count == 1)
            {
                if(OnShareApp != null)
                {
                    OnShareApp();
                }
            }
        }
        // foundUser is set by Evaluate and never cleared here, so after one match, later Init
        // calls skip ScoreResult.
        if (!foundUser)
        {
            ScoreResult();
        }
        grid.Reposition();
    }

    public void Evaluate(IDictionary<string,object> _friend, ProfileDataDisplay profile, int rank)
    {
        // Each entry must be a dictionary with "score" and a nested "user" dictionary holding "id"
        // and "name"; other shapes fail the casts.
        profile.score = (Dictionary<string , object>)_friend;
        profile.userScore.text = _friend["score"].ToString();
        profile.data = new Dictionary<string, object>();
        profile.data = (Dictionary<string, object>)_friend["user"];
        if (profile.data["name"].ToString().Trim() == PlayerPrefs.GetString("USERNAME"))
        {
            foundUser = true;
            profile.panel.spriteName = "container_you";
        }
        // rank is the zero-based list index, so the first row lights ranking[0], and ranking needs
        // at least as many sprites as rows spawned.
        profile.ranking[rank].enabled = true;
        profile.Display();
    }

    public void OnParseResult()
    {
        Init();
    }
    /// <summary>
    /// Scans every entry. A match spawns a row with all medal sprites hidden and its place in the
    /// list as rank text, so the fifth entry shows "5".
    /// </summary>
    void ScoreResult()
    {
            
        for (int i = 0; i < fbFriends.Count; i++)
        {
            userDisplay = new ProfileDataDisplay();
            var score = (Dictionary<string, object>)FBFriends[i];
            var user = (Dictionary<string, object>)score["user"];
            if (user["name"].ToString().Trim() == PlayerPrefs.GetString("USERNAME"))
            {
                Transform ins = PoolManager.Pools["FacebookUser"].Spawn("facebookUser", transform);
                ins.localPosition = Vector3.zero;
                ins.localScale = Vector3.one;
                userDisplay = ins.GetComponent<ProfileDataDisplay>();
                userDisplay.score = score;
                userDisplay.data = user;
                userDisplay.userScore.text = score["score"].ToString();
                userDisplay.panel.spriteName = "container_you";
                for (int j = 0; j < userDisplay.ranking.Length; j++)
                {
                    userDisplay.ranking[j].enabled = false;
                }
                userDisplay.userRank.text = (i + 1).ToString();
                userDisplay.Display();
                displays.Add(userDisplay);
            }
        }
    }

    public  void Spawn(int count)
    {
       
         for (int i = 0; i < count; i++)
        {
            Transform ins = PoolManager.Pools["FacebookUser"].Spawn("facebookUser", transform);
            ins.localPosition = Vector3.zero;
            ins.localScale = Vector3.one;
            ProfileDataDisplay profile = ins.GetComponent<ProfileDataDisplay>();
            // Rows follow the list's order; nothing here sorts by score.
            _friends = (IDictionary<string, object>)fbFriends[i];
            Evaluate(_friends,profile,i);
            displays.Add(profile);
        }
    }
}
