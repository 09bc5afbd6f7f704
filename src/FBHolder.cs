/*
 * Wraps the Facebook SDK for login, score posting, leaderboard reading and link sharing, and keeps
 * itself reachable through the static instance set in Awake. Login flows through AuthCallback to
 * GetUserProfile and APIUser. APIUser stores the user's name in PlayerPrefs, checks the token for
 * publish permission and calls PermissionToPost, which either asks for that permission or posts
 * the saved high score. A successful post triggers GetScore, whose result is parsed into
 * friendsList before OnParseResult fires for UI listeners.
 */
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;


public class FBHolder : MonoBehaviour
{
    [SerializeField]
    public List<object>friendsList;

    [SerializeField]
    public IDictionary<string,object>userData;
    /// <summary>
    /// Set true only by APIUser when the token lists publish_actions; nothing in this class sets it
    /// back to false.
    /// </summary>
    bool IsAccessTokenActive;
    public  static FBHolder instance;
	
	public delegate void FacebookHolderDelegate();
	public delegate void LoginFailedDelegate(bool isLoginFailed);
    public delegate void ShareDelegate();

	public static event FacebookHolderDelegate OnParseResult;
	public static event LoginFailedDelegate OnLoginFailed;
    public static event ShareDelegate OnShareSuccess;
    public static FBHolder Instance
    {
        get {
            return instance;
        }
    }

    void Awake()
    {
		// The last Awake wins: a second FBHolder replaces the static instance.
		instance = this;
		if(!FB.IsInitialized)
		{
			FB.Init(InitCallback, OnHideUnity);
		}else
		{
			FB.ActivateApp();
		}
    }

	void InitCallback ()
	{
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// Pauses game time while the SDK covers the game and sets it back to 1 on return, overwriting
	/// any other time scale.
	/// </summary>
	void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	public void FBLogin()
    {
        var perms = new List<string>(){"public_profile", "user_friends"};
		FB.LogInWithReadPermissions(perms, AuthCallback);
    }


    public void PermissionToPost()
    {
        // Without a publish-capable token, it requests publish permission and posts later from
        // APIPermissionCallback; otherwise it posts at once.
        if (!IsAccessTokenActive)
        {
            Debug.Log("ask for permission");
            List<string> perms = new List<string>() { "publish_actions" };
            FB.LogInWithPublishPermissions(perms, APIPermissionCallback);
        }
        else {
            Debug.Log("PermissionToPost Post score PLAYER_HISCORE: " + PlayerPrefs.GetInt(PrefsKeyNames.PLAYER_HISCORE));
            ReadPlayerData();
            PostScore(PlayerPrefs.GetInt(PrefsKeyNames.PLAYER_HISCORE));
        }
    }
    public void PostScore(int score)
    {
        Debug.Log("Post score : " + score);
        var scoreData = new Dictionary<string, string>() { { "score", score.ToString() } };
        // On success, APIPostScoreCallback fetches the app scores, so listeners get a refreshed
        // list after each post.
        FB.API("me/scores", HttpMethod.POST, APIPostScoreCallback, scoreData);
    }
    public void GetScore()
    {
        FB.API("/app/scores?fields=score", HttpMethod.GET, APIFBUserFriendsList);
    }

    public void DeleteScores()
    {
        FB.API("/app/scores", HttpMethod.DELETE, APIDeleteScoreCallBack);
    }

	public void GetUserProfile()
	{
        FB.API("/me", HttpMethod.GET,APIUser);
    }
    public void Share()
    {
        // Shares fixed content and image links; the result comes back through APIShare.
        System.Uri contentURL = new System.Uri("https://play.google.com/store/apps/details?id=com.norroto.eop");
        System.Uri photoURL = new System.Uri("http://203.0.113.10/services/epx/mobile/images/fbShare.png");
        FB.ShareLink(contentURL, "The Empire Of Pink", "Download Now!!", photoURL, APIShare);
    }

    public void APIDeleteScoreCallBack(IResult result)
    {
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            return;
        }
    }
    public void APIPostScoreCallback(IResult result)
    {
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            return;
        }
        GetScore();
    }

    void AuthCallback(ILoginResult result) {
		if (FB.IsLoggedIn) {
			// OnLoginFailed receives false when login succeeds and true on failure or cancel.
			if(OnLoginFailed != null)
			{
				OnLoginFailed(false);
			}
			GetUserProfile();
		}
		else
		{
			if(OnLoginFailed != null)
			{
				OnLoginFailed(true);
			}
		}
		
    }

    public void APIPermissionCallback(IResult result)
    {
        if (result.Error != null)
        {
            // Only this exact error text raises OnLoginFailed(true); any error is logged and stops
            // the score post.
            if (result.Error == "User logged in as different Facebook user.")
            {
                Debug.Log("Different user Log in");
                if (OnLoginFailed != null)
                {
                    OnLoginFailed(true);
                }
            }
            Debug.Log(result.Error);
            return;
        }
        Debug.Log("APIPermissionCallback Post score : " + PlayerPrefs.GetInt(PrefsKeyNames.PLAYER_HISCORE));
        ReadPlayerData();
        PostScore(PlayerPrefs.GetInt(PrefsKeyNames.PLAYER_HISCORE));
    }

    void APIUser(IGraphResult result)
	{
        Debug.Log(" APIUser result : " + result.RawResult);

        if (result.Error != null)
        {
            Debug.Log("error : " + result.Error);
        }
        else
        {
            // ProfileDataGroupDisplay compares against this trimmed name to find the player's own
            // row.
            PlayerPrefs.SetString("USERNAME", result.ResultDictionary["name"].ToString().Trim());
            AccessToken activetoken = AccessToken.CurrentAccessToken;
            Debug.Log(activetoken.UserId);
            foreach (string perm in activetoken.Permissions)
            {
                Debug.Log("Permission : " + perm.ToString());
                if (perm.ToString().Equals("publish_actions"))
                {
                    IsAccessTokenActive = true;
                }
            }
            // Runs after each successful profile fetch, so logging in leads straight to either a
            // permission request or a score post.
            PermissionToPost();
        }
    }

    public void APIFBUserFriendsList(IGraphResult result)
    {
        Debug.Log("APIFBUserFriendsList get scor result : " + result.RawResult);
  
        if (result.Error != null)
        {
            Debug.Log("Error : " + result.Error);
        }
        else
        {
            Debug.Log("Get score callback and parse friend list in APIFBUserFriendsList");
            ParseFriendsList(result.RawResult);
        }
        
    }

    public void ParseFriendsList(string jsonString)
    {
        var dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
        object result;
        // If the JSON lacks "data", friendsList keeps its previous value, yet OnParseResult still
        // fires.
        if (dict != null && dict.TryGetValue("data", out result))
        {
            friendsList = (List<object>)result;
        }
        if(OnParseResult!=null)
        {
            OnParseResult();
        }
    }

    /// <summary>
    /// Raised only for a share that neither failed nor was cancelled.
    /// </summary>
    public void APIShare(IShareResult result)
    {
        if (OnShareSuccess != null && result.Error == null && !result.Cancelled)
        {
            OnShareSuccess();
        }
    }

    void ReadPlayerData()
    {
        PlayerData _data = new PlayerData();
        _data.ReadFromPrefs();
        _data.HighScore();
    }

  
   
}
