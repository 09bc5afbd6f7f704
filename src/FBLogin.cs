using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Logs in on load: from Start when the SDK is ready, else from the init callback.
/// </summary>
public class FbLogin : MonoBehaviour {
	[SerializeField]public FBUserInfo _User;
	[SerializeField]public List<FBUserInfo> _Friends;

	
	[SerializeField]public List<string> readPermission= new List<string>() {"public_profile","user_friends"};
	/// <summary>
	/// Kept apart from readPermission because publish permissions go through their own login call.
	/// </summary>
	[SerializeField]public List<string> publishPermission= new List<string>() {"publish_actions","users_games_activity"};

	void Awake()
	{
			if (!FB.IsInitialized) {
            Debug.Log("IsInitializing");
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
            Debug.Log("IsInitialized");
        } else
			{
				// Already initialized, signal an app activation App Event
				FB.ActivateApp ();
            Debug.Log("Already initialized");
        }		
	}

	/// <summary>
	/// Login is requested once the SDK reports it is ready.
	/// </summary>
	void InitCallback ()
	{
        Debug.Log("init");
        if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
            Debug.Log("ActivateApp");
            // Continue with Facebook SDK
				Login();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	void OnHideUnity (bool isGameShown)
	{
        Debug.Log("OnHideUnity");
        if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}


	// Use this for initialization
	public void Start () {
		if (FB.IsInitialized && !FB.IsLoggedIn) {
            Debug.Log("promt to log in");
            Login();
        }
	}

	public void Login()
	{
	Debug.Log("log in");
		FB.LogInWithReadPermissions (readPermission, AuthCallback);

    }

	void AuthCallback (ILoginResult result) {
		if (FB.IsLoggedIn) {
			
			AccessToken activetoken = AccessToken.CurrentAccessToken;
			Debug.Log(activetoken.UserId);
			foreach(string perm in activetoken.Permissions)
			{
				Debug.Log(perm);
			}
			
			FB.API ("me", HttpMethod.GET,APIFBProfileCallBack);
		} else {
			Debug.Log("User cancelled login");
		}
		
	}

	/// <summary>
	/// Errors from the profile call are dropped without logging.
	/// </summary>
	public void APIFBProfileCallBack(IGraphResult result)
	{
	    if (result.Error == null)
        {
            Debug.Log(result.RawResult);
        }
    }

    public void LoginWithPublishPermission()
    {
        FB.LogInWithPublishPermissions(publishPermission, APIPublishPermissionCallBack);
    }

	public void APIPublishPermissionCallBack(ILoginResult result)
	{
        if (result.Error == null)
        {
			Debug.Log(" Publish Permission : " + result.RawResult);
		}
		else
		{
			Debug.Log(result.Error);
		}
	}
		
}
