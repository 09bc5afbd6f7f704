/*
 * Sets up the leaderboard screen from connectivity and login state. With no connection it shows
 * the character and the internet message. When logged out it shows the login panel. When logged in
 * it shows loading and requests the user profile. Login and login-failure events switch the login,
 * cancel and loading panels, and a parse result hides the character and loading and closes the
 * current popup.
 */
using UnityEngine;
using Facebook.Unity;

public class Leaderboard : MonoBehaviour
{
	public GameObject		anne;
	public GameObject 		loginPanel;
	public GameObject		share;
	public GameObject		cancel;
	public GameObject       internet;
	public GameObject		loading;
	private PlayerData      playerdata;
	
	#region DEVTOOL methods
	public void OnEnable()
	{
		ProfileDataGroupDisplay.OnShareApp += FBHolder_OnShare;

		FBHolder.OnLoginFailed 		+= FBHolder_OnLoginFailed;
        FBHolder.OnParseResult 		+= FBHolder_OnParseResult;
        FBHolder.OnShareSuccess 	+= FBHolder_OnShareSuccess;
	}

	public void OnDisable()
	{
		ProfileDataGroupDisplay.OnShareApp -= FBHolder_OnShare;

		FBHolder.OnLoginFailed 		-= FBHolder_OnLoginFailed;
        FBHolder.OnParseResult 		-= FBHolder_OnParseResult;
        FBHolder.OnShareSuccess 	-= FBHolder_OnShareSuccess;
	}

	private void Awake()
	{
		playerdata = new PlayerData(); 
		playerdata.ReadFromPrefs();

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("Error. Check internet connection!");
			
			anne.SetActive(true);
			internet.SetActive(true);
		}
		else
		{
			if(!FB.IsLoggedIn)
			{
				loginPanel.SetActive(true);

				anne.SetActive(true);
			}
			else
			{
				loginPanel.SetActive(false);
				
				loading.SetActive(true);
				FBHolder.Instance.GetUserProfile();
			}
		}
	}
	#endregion
	public void Login()
	{
		FBHolder.Instance.FBLogin();

		loginPanel.SetActive(false);
		// Cancel stays hidden while a login is pending; FBHolder_OnLoginFailed shows it again.
		cancel.SetActive(false);
		loading.SetActive(true);
	}

	public void ShareApp()
	{
		FBHolder.Instance.Share();
	}

	#region FBHolder methods 
	public void FBHolder_OnShare()
	{
		share.SetActive(true);
	}

	private void FBHolder_OnLoginFailed(bool isLoginFailed)
	{
		// A false flag is ignored; only a real failure restores the login panel with its cancel
		// button.
		if(!isLoginFailed) return;

		loginPanel.SetActive(true);

		cancel.SetActive(true);

		loading.SetActive(false);

		anne.SetActive(true);
	}

    public void FBHolder_OnParseResult()
    {
		anne.SetActive(false);
		loading.SetActive(false);

		ElnovexSingleton<Elnovex.GoodPopupManager>.instance.HidePopup();
    }

	private void FBHolder_OnShareSuccess()
	{
	}
	#endregion
}
