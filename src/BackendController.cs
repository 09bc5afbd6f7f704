/*
 * Drives the game's subscription backend flow in Unity: registering a mobile number, verifying a
 * code, checking subscription status, uploading and restoring save data, and resolving mystery box
 * rewards. Each request builds a SubsDataParams and passes it, with an optional save payload, to
 * Serialize. Serialize stores both as strings in fields and starts the SetJSPParams coroutine,
 * which posts them while a TimeOutHandler timer runs. The reply is parsed into a ServerResponse
 * and dispatched by HandleResponse on its transType, which shows popups, writes PlayerPrefs and
 * often sends the next request. backState records which step is in flight, so RepeatServerCall and
 * ErrorCallBack know what to retry or how to recover. A single instance persists across scenes
 * through the static Instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Subscription.Serialization.JsonFx;
using Elnovex;
using DarkTonic.MasterAudio;
using DarkTonic.CoreGameKit;
using MadLevelManager;
	
public class BackendController : ElnovexSingleton<MonoBehaviour>
{
    #region Enumerations
    /// <summary>
    /// Steps of the backend flow; backState holds one of these so a retry button can re-run the
    /// step that failed, and MYSTERYBOX_FETCHDATA makes network errors fall back to a local reward
    /// roll.
    /// </summary>
    [HideInInspector]
    public enum BackEndCheckState
    {
        REGISTER,
        VERIFY,
        RETAKE_CONTROL,
        SUBSCRIPTION_CHECK,
        SUBSCRIPTION_OKAY,
        VERSION_IP_CHECK,
        MYSTERYBOX_FETCHDATA
    }

    /// <summary>
    /// Outcome picked by RollReward; REAL_WORLD is chosen only when the server reports status "4"
    /// for a mystery box request.
    /// </summary>
    [HideInInspector]
    public enum ItemReward
    {
        COINS_CNT25,
        COINS_CNT100,
        GEMS_CNT1,
        GEMS_CNT5,
        REAL_WORLD
    }
    #endregion

    #region Object Member Variables
    private object obj;
    /// <summary>
    /// Request buffers written by Serialize and posted by SetJSPParams; saveData is empty when no
    /// save payload is sent.
    /// </summary>
    private string subsData;
    private string saveData;   
    /// <summary>
    /// Second '|'-separated part of the last reply that had one; it keeps its value when a later
    /// reply has no such part.
    /// </summary>
    private string serverSavedData;
    #endregion

    #region Static Member Variables
    #endregion

    #region Object Member Variables
    /// <summary>
    /// Mobile number typed in the registration popup, reused by the resend, verify, retake-control
    /// and unsubscribe requests.
    /// </summary>
    private string minInputVal = string.Empty;
    [HideInInspector]
    public string subsUrl = "http://203.0.113.10/services/epx/api/input.jsp";	// Testing
	[HideInInspector]
	public string ipCheckUrl = "http://203.0.113.11/services/voltesv/api/checker/input.jsp";	// Testing
	[HideInInspector]
	public string timeGetUrl = "http://203.0.113.10";
	/// <summary>
	/// Seconds TimeOutHandler waits before abandoning a request and offering a retry.
	/// </summary>
	public float timeOutDuration = 30f;
	
	#endregion
	#region Member Variables
	[HideInInspector]
	public JSPCallParams jspCallParams;
	[HideInInspector]
	public GameObject v5Map;
	public string versionNumber;
	/// <summary>
	/// When set, Start runs the location and version check as soon as the game starts.
	/// </summary>
	public bool IsSubsActivated;
	[HideInInspector]
	public int dailyGemRewardCnt;
	[HideInInspector]
	public int unlockedLevels;
	[HideInInspector]
	public bool initSubCheckDone;
	/// <summary>
	/// Current step of the flow, read by RepeatServerCall to choose what to resend and by
	/// ErrorCallBack to detect mystery box requests.
	/// </summary>
	[HideInInspector]
	public BackEndCheckState backState;
	[HideInInspector]
	public SavedData savedData;
	[HideInInspector]
	public ItemReward itemReward;

	#region Private Members
	/// <summary>
	/// Latest text and toggle state from the verification popup, set through
	/// VerificationInputCallback and VerificationToggleCallback.
	/// </summary>
	private string verifCodeInput;
	private bool verifCodeToggle;
	private string strSaveData;
	private int randomNumber;
	#endregion

	#region Instantiated Members
	public PlayerData playerData;
	#endregion
	
	#region Static Members
	/// <summary>
	/// Set in Awake by the first instance; later duplicates destroy themselves, so callers always
	/// reach the surviving object.
	/// </summary>
	public static BackendController Instance { get; private set; }
	#endregion
	#endregion
	#region Audio Data
	#endregion
	
	//==========================================================================
	#region Static Functions
	#endregion
	
	//==========================================================================
	#region Instance Methods
	public void Start()
	{
        // Start runs after Awake, so the popup managers used by CheckLocAndVer are expected to
        // exist by then; player data is loaded from PlayerPrefs before any request can export it.
        dailyGemRewardCnt = 0;
		initSubCheckDone = false;
		playerData = new PlayerData();
		playerData.ReadFromPrefs();
		
        if (IsSubsActivated)
		{
			CheckLocAndVer ();			
		}
	}
	
	/// <summary>
	/// Keeps one persistent controller: a second copy loaded with a new scene destroys its whole
	/// GameObject, while the first creates its parameter objects and survives scene loads.
	/// </summary>
	private void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
            return;
        }
		else
		{	
			Instance = this;
			jspCallParams = new JSPCallParams();
			savedData = new SavedData();
			DontDestroyOnLoad(this.gameObject);
		}       
    }
	
	/// <summary>
	/// Releasing Q hides the input popup.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Q))
		{
			GoodPopupManager.instance.HideInput();
		}
	}
	
	//Subscription Check at the start of the game
	public void SubCheck()
	{
        // Without a stored mobile number the player must register first; otherwise a subscription
        // check (transType "3") is sent with the exported player data as the save payload, and
        // backState lets a retry repeat it.
        if (!PlayerPrefs.HasKey(PrefsKeyNames.MOBILE_ID_NO))
		{
			InitiatePopup();
		}
		else
		{
			GoodPopupManager.instance.HideInput();
			GoodPopupManager.instance.ShowLoadingPopup();
			SubsDataParams subsParams = new SubsDataParams();
			subsParams.SetValues(PlayerPrefs.GetString(PrefsKeyNames.MOBILE_ID_NO), "3");

			Serialize(subsParams, playerData.Export ());
			backState = BackEndCheckState.SUBSCRIPTION_CHECK;
		}
	}

    //Preparing the data to be sent to the server
	public void Serialize(object subsObj, object saveObj)
	{

        // StartCoroutine runs SetJSPParams up to its first yield right away, so the form is built
        // from these fields before this method returns; starting it by name lets TimeOutHandler
        // stop it by name.
        subsData = JsonWriter.Serialize(subsObj);
        if (saveObj == null)
        {
            saveData = string.Empty;
        }
        else
        {
            saveData = saveObj.ToString();
        }

		Debug.Log("saveData: " + saveData);
		StartCoroutine("SetJSPParams");
	}
	
	/// <summary>
	/// Retry target for error popups. States without a case (SUBSCRIPTION_OKAY,
	/// MYSTERYBOX_FETCHDATA) only play the click sound. VERIFY resubmits the code as if SUBMIT
	/// (index 1) were pressed, and the other cases pass index 0.
	/// </summary>
	public void RepeatServerCall(int val)
    {
        print("RepeatServerCall: " + backState + " " + val);
        MasterAudio.PlaySoundAndForget("ButtonClick");
        switch (backState)
        {
            case BackEndCheckState.REGISTER:
                OnRegistrationButton(0);
                break;
            case BackEndCheckState.RETAKE_CONTROL:
                RetakeControl(0);
                break;
            case BackEndCheckState.VERIFY:
                VerificationButtonCallback(1);
                break;
            case BackEndCheckState.VERSION_IP_CHECK:
                CheckLocAndVer();
                break;
			case BackEndCheckState.SUBSCRIPTION_CHECK:
			SubscriptionCheckButton(0);
			break;
        }
    }

	/// <summary>
	/// Posts both buffers as form fields and races the reply against TimeOutHandler, which is
	/// stopped as soon as the WWW yields. The trimmed reply is split on '|': part 0 is the status
	/// and part 1, if present, is saved data from the server. For example "{...}|DATA" gives a
	/// ServerResponse from "{...}" and serverSavedData "DATA".
	/// </summary>
	private IEnumerator SetJSPParams()
	{
        WWWForm form = new WWWForm();
        form.AddField("subsData", subsData);
        form.AddField("saveData", saveData);
        WWW callUrl = new WWW(subsUrl, form);
		StartCoroutine("TimeOutHandler");
		yield return callUrl;
		StopCoroutine("TimeOutHandler");
		if(callUrl.isDone)
		{
            if(!string.IsNullOrEmpty(callUrl.error))
			{
				ErrorCallBack(callUrl.error);
			}
			else
			{
				Debug.Log("RESP: " + callUrl.text.Trim());
                ServerResponse sr;
                string[] splitResponse = callUrl.text.Trim().Split('|');
                // A reply containing "transType=1995" is not parsed as JSON; a ServerResponse is
                // built locally with status "CLEARED NA" so HandleResponse shows the data-cleared
                // popup.
                if (splitResponse[0].Contains("transType=1995"))
                {
                    sr = new ServerResponse();
                    sr.transType = "1995";
                    sr.subsResStat = "CLEARED NA";
                    sr.saveResStat = string.Empty;
                    sr.gemReward = string.Empty;
                }
                else
                {
                    sr = Deserialize<ServerResponse>(splitResponse[0]);
                }
				SaveDataParams saveParams = null;
				if(splitResponse.Length > 1 && !string.IsNullOrEmpty(splitResponse[1]))
                {
	                serverSavedData = splitResponse[1]; 
				}
				// INITIAL_SAVED_DATA is written only once, from the first reply that carries saved
				// data, and LoadGameCallback later uploads it when the player chooses to load.
				if(!PlayerPrefs.HasKey(PrefsKeyNames.INITIAL_SAVED_DATA) && !string.IsNullOrEmpty(serverSavedData))
				{
                    PlayerPrefs.SetString(PrefsKeyNames.INITIAL_SAVED_DATA, serverSavedData);
				}
                // sr is null when Deserialize caught a parse failure; Deserialize has already
                // requested its own popup at that point.
                if (sr == null)
                {
                    PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again.", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
                }
                else
                {
                    HandleResponse(sr, saveParams);
                }
			}
		}

		StopCoroutine ("SetJSPParams");
	}

    /// <summary>
    /// For a mystery box request any network error still opens the box with a random reward.
    /// Otherwise the error text is matched in order, first match wins, and each case shows a retry
    /// popup tagged with a short code. For example, text containing "500" shows "(500)" and
    /// unmatched text shows no tag.
    /// </summary>
    private void ErrorCallBack(string errorString)
    {
        print(errorString + "       ERROR");

        if (backState == BackEndCheckState.MYSTERYBOX_FETCHDATA)
        {
            GoodPopupManager.instance.HideLoadingPopup();
            RollReward(false);
        }
        else
        {
            if (errorString.Contains("500"))
            {
                GoodPopupManager.instance.HideLoadingPopup();
                PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again. (500)", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
            }
            else if (errorString.Contains("malformed"))
            {
                GoodPopupManager.instance.HideLoadingPopup();
                PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again. (404MAL)", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
            }
            else if (errorString.Contains("couldn't connect to host"))
            {
                GoodPopupManager.instance.HideLoadingPopup();
                PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again. (404)", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
            }
            else if (errorString.Contains("408 Request Timeout"))
            {
                GoodPopupManager.instance.HideLoadingPopup();
                PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again. (408)", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
            }
            else if (errorString.Contains("JAVA.NET.CONNECTEXCEPTION"))
            {
                GoodPopupManager.instance.HideLoadingPopup();
                PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again. (EXC)", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
            }
            else
            {
                GoodPopupManager.instance.HideLoadingPopup();
                PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again.", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
            }
        }
    }

    #region Input Functions
    /// <summary>
    /// Button handler of the verification popup. Index 0 resends the code with a registration
    /// request, index 1 submits the typed code with transType "7", and any other index clears the
    /// status and reopens registration.
    /// </summary>
    private void VerificationButtonCallback(int val)
    {
        MasterAudio.PlaySoundAndForget("ButtonClick");
        if (val == 0)
        {
            GoodPopupManager.instance.ShowLoadingPopup();
            SubsDataParams subsParams = new SubsDataParams();
            subsParams.SetValues(minInputVal, "4", string.Empty, "1");
            GoodPopupManager.instance.HideInput();
            Serialize(subsParams, null);
        }
        else if (val == 1)
        {
            // An empty or null code is rejected with a message and nothing is sent; a non-empty
            // code still needs the terms toggle set before the request goes out.
            if (verifCodeInput == string.Empty || verifCodeInput == null)
            {
                GoodPopupManager.instance.ChangeInputPopupStatus("Please enter a valid Verification Code.");
            }
            else if (verifCodeInput != null || verifCodeInput != string.Empty)
            {
                if (verifCodeToggle)
				{
					SubsDataParams saveParams = new SubsDataParams();
                    saveParams.SetValues(minInputVal, "7", verifCodeInput);
					GoodPopupManager.instance.ShowLoadingPopup();
					Serialize(saveParams, null);
				}
				else if(!verifCodeToggle)
				{
					GoodPopupManager.instance.ChangeInputPopupStatus("Please agree on the terms and conditions.");
				}
            }
        }
        else
        {
            GoodPopupManager.instance.ChangeInputPopupStatus(string.Empty);
            GoodPopupManager.instance.HideInput();
            minInputVal = string.Empty;
            InitiatePopup();
        }
    }

    private void VerificationInputCallback(string val)
    {
        verifCodeInput = val;
    }

    private void VerificationToggleCallback(bool val)
    {
        verifCodeToggle = val;
    }
    #endregion
  
    /// <summary>
    /// Used as the button callback of several popups to rerun the full subscription check.
    /// </summary>
    private void SubscriptionCheckButton(int val)
    {
        MasterAudio.PlaySoundAndForget("ButtonClick");
        SubCheck();
	}
	
    /// <summary>
    /// Sends transType "8" for the number in minInputVal; on success HandleResponse case "8" sends
    /// the player back to registration.
    /// </summary>
    private void RetakeControl(int val)
    {
        MasterAudio.PlaySoundAndForget("ButtonClick");
		SubsDataParams subParams = new SubsDataParams();
		subParams.SetValues(minInputVal, "8");
		Serialize(subParams, null);
		PopupCore.instance.HidePopup();

        GoodPopupManager.instance.ShowLoadingPopup();
    }

    /// <summary>
    /// Dispatches on transType, and each case matches the reply status strings exactly. Most
    /// success paths chain the next request or set backState so a retry repeats the right step.
    /// </summary>
    private void HandleResponse(ServerResponse sr, SaveDataParams sdp)
	{
        Debug.Log("handled");

        switch (sr.transType)
	    {
			case "4":	//Registration
			{
				// Registration accepted: the verification popup is shown and backState becomes
				// VERIFY, so a retry resubmits the code.
				if(sr.subsResStat == "1")
				{
					GoodPopupManager.instance.HideLoadingPopup();
					GoodPopupManager.instance.HidePopup();
					GoodPopupManager.instance.ChangeInputPopupStatus(string.Empty);

					GoodPopupManager.instance.ShowVerificationPopup(
						"DID YOU RECEIVE THE VERIFICATION CODE?",
						"RESEND CODE",
						"SUBMIT", VerificationButtonCallback, 
						"Enter  Verification  Code", string.Empty, 
						VerificationInputCallback,
						"terms and conditions", VerificationToggleCallback,
						new List<PopupDecors> { PopupDecors.Overlay, PopupDecors.Left, PopupDecors.Right });
					backState = BackEndCheckState.VERIFY;
				}
				else
				{
					GoodPopupManager.instance.HideLoadingPopup();
					PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again.", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
				}
				break;
			}
			case "7":	//Verification
				// Code accepted: the number is stored in PlayerPrefs only if none is stored yet,
				// then a subscription check is sent straight away with the exported player data.
				if(sr.subsResStat == "1")
				{
					GoodPopupManager.instance.HideInput();
					GoodPopupManager.instance.ShowLoadingPopup();
					SubsDataParams subsDataParam = new SubsDataParams();
					subsDataParam.SetValues(minInputVal, "3");
					if(!PlayerPrefs.HasKey(PrefsKeyNames.MOBILE_ID_NO))
					{
						PlayerPrefs.SetString(PrefsKeyNames.MOBILE_ID_NO, minInputVal);
					}
					Serialize(subsDataParam,playerData.Export());
					backState = BackEndCheckState.SUBSCRIPTION_CHECK;
				}
				else if(sr.subsResStat ==  "Multiple login")
				{
					GoodPopupManager.instance.HideInput();
					backState = BackEndCheckState.RETAKE_CONTROL;
					GoodPopupManager.instance.HideLoadingPopup();
					PopupCore.instance.ShowGeneric1ButtonPopup("Multiple Login", "PRESS OKAY BUTTON TO RETAKE CONTROL.", "OKAY", RetakeControl, new List<PopupDecors> { PopupDecors.Overlay });
				}
                else if (sr.subsResStat == "Invalid code")
				{
					// A wrong code keeps the verification popup open with a message, and the state
					// stays VERIFY.
					GoodPopupManager.instance.ChangeInputPopupStatus("INVALID CODE");
					GoodPopupManager.instance.HideLoadingPopup();
					backState = BackEndCheckState.VERIFY;
				}else
                {
                    GoodPopupManager.instance.HideLoadingPopup();
                    PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again.", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
                }
				break;
            case "8":	//Unsubscribe
                if (sr.subsResStat == "1")
                {
                    GoodPopupManager.instance.HideLoadingPopup();
                    InitiatePopup();
                }
                else
				{
					GoodPopupManager.instance.HideLoadingPopup();
					PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again.", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
				}
			    break;
			case "3":	//Subscription Check
				// Multiple login offers loading the other device's save only while
				// SHOWN_LOAD_POPUP is unset; saveResStat "0" means no save is offered and the
				// prompt is marked as shown. This branch leaves backState unchanged and grants no
				// gems.
				if(sr.subsResStat == "Multiple login")
				{
					GoodPopupManager.instance.HideLoadingPopup();
					if(sr.saveResStat == "1" && !PlayerPrefs.HasKey(PrefsKeyNames.SHOWN_LOAD_POPUP))
                    {
                        PopupCore.instance.ShowGeneric2ButtonPopup("Multiple Device Login Detected!", "Do you want to load your saved game from the other device or continue with this new save file? ", "YES", "NO", LoadGameCallback, new List<PopupDecors> { PopupDecors.Overlay });
						return;
					}
					if(sr.saveResStat == "0" && !PlayerPrefs.HasKey(PrefsKeyNames.SHOWN_LOAD_POPUP))
					{
						PlayerPrefs.SetInt(PrefsKeyNames.SHOWN_LOAD_POPUP, 1);
					}
				}
				else if("2" == sr.subsResStat)
				{
                    GoodPopupManager.instance.HideLoadingPopup();
                    PopupCore.instance.ShowGeneric1ButtonPopup("SUBSCRIBE", "Text VOLTESV to 2600 now to get a chance to win cool prizes!", "OKAY", SubscriptionCheckButton, new List<PopupDecors> { PopupDecors.Overlay });
				}
				else if("3" == sr.subsResStat)
				{
					GoodPopupManager.instance.HideLoadingPopup();

					// An empty gemReward counts as 0; for example "5" yields 5 gems.
					dailyGemRewardCnt = int.Parse(sr.gemReward == string.Empty ? "0" : sr.gemReward);
					backState = BackEndCheckState.SUBSCRIPTION_OKAY;
					// Returning here leaves dailyGemRewardCnt unspent. If the player answers YES,
					// LoadGameCallback sets SHOWN_LOAD_POPUP before the next "3" reply arrives, so
					// that reply reaches the gem grant below.
					if(sr.saveResStat == "1" && !PlayerPrefs.HasKey(PrefsKeyNames.SHOWN_LOAD_POPUP))
					{
                        PopupCore.instance.ShowGeneric2ButtonPopup("Saved Data Found", "Do you want to load your saved game or continue with this new save file? ", "YES", "NO", LoadGameCallback, new List<PopupDecors> { PopupDecors.Overlay });
						return;
					}
					if(sr.saveResStat == "0" && !PlayerPrefs.HasKey(PrefsKeyNames.SHOWN_LOAD_POPUP))
					{
						PlayerPrefs.SetInt(PrefsKeyNames.SHOWN_LOAD_POPUP, 1);
					}

					// Gems are added and saved at once. The popup is shown, and the count reset to
					// 0, only while initSubCheckDone is false.
					if(dailyGemRewardCnt != 0)
					{
                        playerData.gems += dailyGemRewardCnt;
                        playerData.Save();
						
						if(!initSubCheckDone)
						{
							PopupCore.instance.ShowGeneric1ButtonPopup("Congratulations!!!", "You have received " + 
							                                           Instance.dailyGemRewardCnt + " GEMS. " + 
							                                           "Thank you for subscribing.", "AWESOME", CollectGemReward,
							                                           new List<PopupDecors> { PopupDecors.Overlay });
							dailyGemRewardCnt = 0;
						}
					}
					else
					{
						if (GoodPopupManager.instance.HasActivePopup)
						{
							MadLevelEnabled (false);
						}
					}
				}
				else if("4" == sr.subsResStat)
				{
					// Status "4" shows the low-balance notice; its button reruns SubCheck.
					GoodPopupManager.instance.HideLoadingPopup();
					PopupCore.instance.ShowGeneric1ButtonPopup("INSUFFICIENT LOAD", "You have insufficient. Reload to continue playing, thanks.", 
                                                               "OKAY", SubscriptionCheckButton, new List<PopupDecors> { PopupDecors.Overlay });
				}
				break;
			// Mystery box reply: status "4" gives the real-world reward, statuses "0", "1" and
			// "Multiple login" give a random in-game reward, and any other status opens nothing.
			case "1":	//Mystery Box
				GoodPopupManager.instance.HideLoadingPopup();
				if(sr.subsResStat == "0")	//UNSUBSCRIBED
				{
					RollReward(false);
				}
				else if(sr.subsResStat == "1")	//SUBSCRIBED
				{
					RollReward(false);
				}
				else if(sr.subsResStat == "4")	//LOW LOAD BALANCE
				{
					RollReward(true);
				}else if(sr.subsResStat == "Multiple login")
                {
                    RollReward(false);
                }
				
				break;
				
			// The "CLEARED NA" status here comes from the locally built response in SetJSPParams.
			case "1995":	//Clear data
				print("1995 called");
				GoodPopupManager.instance.HideLoadingPopup();
				if(sr.subsResStat == "CLEARED NA"){
					
					PopupCore.instance.ShowGeneric1ButtonPopup("Data cleared", "Clear data OKAY!!!!", "OKAY", ClosePopups, new List<PopupDecors> { PopupDecors.Overlay });
				}
				else{
					
					PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Clear data error.", "OKAY", ClosePopups, new List<PopupDecors> { PopupDecors.Overlay });
				}
			break;
		}
	}
	
	/// <summary>
	/// Show the same popups as the two outcomes of the "1995" reply.
	/// </summary>
	public void AfterClearDataYes()
	{
		PopupCore.instance.ShowGeneric1ButtonPopup("Data cleared", "Clear data OKAY!!!!", "OKAY", ClosePopups, new List<PopupDecors> { PopupDecors.Overlay });
	}
	
	public void AfterClearDataNo()
	{
		PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Clear data error.", "OKAY", ClosePopups, new List<PopupDecors> { PopupDecors.Overlay });
	}

	/// <summary>
	/// Index 0 (YES) saves local data, then sends a subscription check that uploads the
	/// INITIAL_SAVED_DATA string as the save payload. Either answer sets SHOWN_LOAD_POPUP, so the
	/// prompt is not offered again.
	/// </summary>
	public void LoadGameCallback(int i)
    {
        MasterAudio.PlaySoundAndForget("ButtonClick");
        if (i == 0)
        {
            print("PlayerPrefs.GetString(PrefsKeyNames.INITIAL_SAVED_DATA): " + 
					PlayerPrefs.GetString(PrefsKeyNames.INITIAL_SAVED_DATA));
			playerData.Save();
			GoodPopupManager.instance.ShowLoadingPopup();
            SubsDataParams subParams = new SubsDataParams();
            subParams.SetValues(PlayerPrefs.GetString(PrefsKeyNames.MOBILE_ID_NO), "3");
            Serialize(subParams, PlayerPrefs.GetString(PrefsKeyNames.INITIAL_SAVED_DATA));
        }
        else
        {
            print("NO");
        }

        PlayerPrefs.SetInt(PrefsKeyNames.SHOWN_LOAD_POPUP,1);
	}
	
	private void ClosePopups(int val)
	{
		print ("ClosePopups");
		GoodPopupManager.instance.HideLoadingPopup();
		PopupCore.instance.HidePopup();
		GoodPopupManager.instance.HideInput();
	}
	
	/// <summary>
	/// Returns default(T), which is null for class types such as ServerResponse, after any parse
	/// exception, and shows a retry popup.
	/// </summary>
	public T Deserialize<T>(string val)
    {
		try
        {
            return JsonReader.Deserialize<T>(val);
        }
        catch (System.Exception)
        {
            PopupCore.instance.ShowGeneric1ButtonPopup("Server Error", "Server error. Press OKAY button to try again.", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
            return default(T);
        }
    }
	
	/// <summary>
	/// Setting REGISTER first makes a retry from any error popup go to OnRegistrationButton.
	/// </summary>
	public void InitiatePopup()
    {
		backState = BackEndCheckState.REGISTER;
		GoodPopupManager.instance.ChangeInputPopupStatus(string.Empty);
		PopupCore.instance.ShowRegistration (OnRegistrationButton, OnRegistrationInput);
	}
	
	private void OnRegistrationInput(string value)
	{
		minInputVal = value;
	}
	
	/// <summary>
	/// Only an entry of exactly 11 characters is sent; for example a 10-character entry just shows
	/// the validation message. The request uses transType "4" with "0" as its last value, while the
	/// resend in VerificationButtonCallback uses "1".
	/// </summary>
	private void OnRegistrationButton(int buttonIndex)
	{
		MasterAudio.PlaySoundAndForget("ButtonClick");
		if(minInputVal.Length == 11 && minInputVal != null)
		{
			GoodPopupManager.instance.ChangeInputPopupStatus(string.Empty);
			GoodPopupManager.instance.HideInput();
			
			GoodPopupManager.instance.ShowLoadingPopup();
			SubsDataParams subParams = new SubsDataParams();
			subParams.SetValues(minInputVal, "4", string.Empty, "0");
			Serialize(subParams, null);
		}
		else
		{
			GoodPopupManager.instance.ChangeInputPopupStatus("Enter a valid Mobile Number.");
		}
	}
	
	/// <summary>
	/// Sends transType "8" for the number held in minInputVal; HandleResponse case "8" reopens
	/// registration on success.
	/// </summary>
	public void Unsubscribe(string minValue)
	{
		SubsDataParams subParams = new SubsDataParams();
		subParams.SetValues(minInputVal, "8");
		Serialize(subParams, null);
		GoodPopupManager.instance.HideInput();
		
		GoodPopupManager.instance.ShowLoadingPopup();
	}
	
	/// <summary>
	/// Runs alongside SetJSPParams and is stopped by it when the reply arrives. If timeOutDuration
	/// (30 seconds by default) passes first, the request coroutine is stopped by name and a retry
	/// popup is shown. Both coroutines must keep being started by string name for these stops to
	/// work.
	/// </summary>
	IEnumerator TimeOutHandler()
	{
		print ("TimeOutHandler");
		yield return new WaitForSeconds(timeOutDuration);
		print ("TimeOutHandler DELAY");
		StopCoroutine ("SetJSPParams");
		GoodPopupManager.instance.HideLoadingPopup();
		PopupCore.instance.ShowGeneric1ButtonPopup("Connection Error", "Connection error. Press button to try again.", "OKAY", RepeatServerCall, new List<PopupDecors> { PopupDecors.Overlay });
	}

    public void CollectGemReward(int i)
    {
    }
	
	/// <summary>
	/// Counts configured levels whose name contains "Level" and that the profile reports as
	/// unlocked, then subtracts one; for example 5 such levels gives 4. The result is kept in
	/// unlockedLevels, which OnPressMysteryBoxCallback compares with 4.
	/// </summary>
	public int CheckUnlockLevelsCount()
	{
		unlockedLevels = 0;
		
		for (int i = 0; i < MadLevel.activeConfiguration.levels.Count; i++)
		{
			if (MadLevel.activeConfiguration.GetLevel (i).name.Contains ("Level")
				&& !MadLevelProfile.IsLocked (MadLevel.activeConfiguration.GetLevel (i).name))
			{
				print ("MadLevel.activeConfiguration.GetLevel(i).name: " + MadLevel.activeConfiguration.GetLevel(i).name);
				unlockedLevels += 1;
			}
		}

        unlockedLevels -= 1;

        print (unlockedLevels);

		return unlockedLevels;
	}
	
	public void TermsAndConditionsPressed()
	{
        Application.OpenURL("http://games.example");
    }
	
	public void MadLevelEnabled(bool isEnabled)
	{
    }

    #region Mystery Box Logic
    /// <summary>
    /// Shows or hides every button of the current popup; the mystery box hides them after a tap so
    /// it cannot be opened twice.
    /// </summary>
    void SetMysButtonState(bool isEnable)
    {
        for (int i = 0; i < GoodPopupManager.instance.currentPopup.Buttons.Count; i++)
        {
            GoodPopupManager.instance.currentPopup.Buttons[i].gameObject.SetActive(isEnable);
        }
    }

    /// <summary>
    /// After a 0.5 second delay, shows the mystery box popup and starts its looping sound. It
    /// resets the "MysteryBox" world variable to 0 and enables the buttons before the intro
    /// animation plays.
    /// </summary>
    public IEnumerator InitiateMysteryBox()
    {
        yield return new WaitForSeconds(0.5f);

        GoodPopupManager.instance.ShowMysteryBoxPopup("Congratulations!  You  have  won  a  mystery  reward!", "Tap to open!", OnPressMysteryBoxCallback);
        GoodPopupManager.instance.ChangeInputPopupStatus(string.Empty);
        MasterAudio.PlaySoundAndForget("MysteryBoxLoop");
        WorldVariableTracker.GetWorldVariable("MysteryBox").SetIntValueIfAllowed(0);

        SetMysButtonState(true);

        GoodPopupManager.instance.MysteryBoxPlayAnim("InitiateMysBoxAnim", 0f);
        
        StopCoroutine("InitiateMysteryBox");
    }

    public void OnPressMysteryBoxCallback(int i)
    {
        MasterAudio.PlaySoundAndForget("ButtonClick");
		print("unlockedLevels: " + unlockedLevels + " PlayerPrefs.GetInt (\"USER_IN_PH\"): " + PlayerPrefs.GetInt ("USER_IN_PH"));
		// With fewer than 4 counted levels or no stored mobile number the reward is rolled
		// locally. Otherwise transType "1" is sent with the exported player data, and the reply or
		// any network error ends in RollReward.
		if(unlockedLevels < 4 || !PlayerPrefs.HasKey(PrefsKeyNames.MOBILE_ID_NO))
		{
			print("------------OnPressMysteryBoxCallback");
			RollReward(false);
		}
		else
		{
			backState = BackEndCheckState.MYSTERYBOX_FETCHDATA;
			GoodPopupManager.instance.ShowLoadingPopup();
			SubsDataParams subParams = new SubsDataParams();
			subParams.SetValues(PlayerPrefs.GetString(PrefsKeyNames.MOBILE_ID_NO), "1");
			
			Serialize(subParams, playerData.Export ());
		}
        SetMysButtonState(false);
    }
	
	/// <summary>
	/// Every path ends by stopping the loop bus, playing the open sound and starting the open and
	/// reward animations at 0.5 and 1.0 seconds.
	/// </summary>
	public void RollReward(bool isRealWorld)
	{
        if (!isRealWorld)
		{
			//RNG
            randomNumber = Random.Range(0, 9);
            print("randomNumber: " + randomNumber);
            // The integer Random.Range excludes its upper bound, so randomNumber is 0 to 8. Result
            // 0 gives 100 coins (1 in 9) and marks GOT_GOOD_REWARD, 1 or 2 gives one gem (2 in 9),
            // and 3 to 8 gives 25 coins (6 in 9).
            if (randomNumber == 0)
            {
                itemReward = ItemReward.COINS_CNT100;
				PlayerPrefs.SetInt(PrefsKeyNames.GOT_GOOD_REWARD,1);
            }
			else if (randomNumber >= 1 && randomNumber <= 2)
            {
                itemReward = ItemReward.GEMS_CNT1;
            }
			else if (randomNumber >= 3 && randomNumber <= 9)
            {
                itemReward = ItemReward.COINS_CNT25;
            }
		}
		else if(isRealWorld)
		{
			itemReward = ItemReward.REAL_WORLD;
			PlayerPrefs.SetInt(PrefsKeyNames.GOT_GOOD_REWARD, 1);
		}
        MasterAudio.StopBus("MysteryBoxLoopBus");
        MasterAudio.PlaySoundAndForget("MysteryBoxOpen");
        GoodPopupManager.instance.MysteryBoxPlayAnim("PlayOpenAnim", 0.5f);
        GoodPopupManager.instance.MysteryBoxPlayAnim("PlayRewardAnim", 1.0f);
	}
	#endregion
	
	/// <summary>
	/// Sets VERSION_IP_CHECK so a retry reruns this check, then fetches the location string in
	/// CallCheckJSP.
	/// </summary>
	public void CheckLocAndVer()
	{
		backState = BackEndCheckState.VERSION_IP_CHECK;
		GoodPopupManager.instance.ShowLoadingPopup();
		StartCoroutine("CallCheckJSP");
	}
	
	/// <summary>
	/// Plain GET without a form; the trimmed reply text is stored as the subscription account's
	/// location once the request finishes.
	/// </summary>
	IEnumerator CallCheckJSP()
	{
		WWW www = new WWW(ipCheckUrl);
		yield return www;
		GoodPopupManager.instance.HideLoadingPopup();
		Subscription.SubscriptionAccount.Location = www.text.Trim();
	}
	
	/// <summary>
	/// Opens the store page and then reloads the title scene.
	/// </summary>
	public void CallGooglePlay()
	{
		Application.OpenURL("market://details?id=com.example.game");
		Application.LoadLevel ("TitleScene");
	}
	
	/// <summary>
	/// Sends transType "1995" with an empty number and no save payload; the reply is turned into
	/// the clear-data result inside SetJSPParams.
	/// </summary>
	public void ManualUnsubscribe(string minValue)
	{
		SubsDataParams subParams = new SubsDataParams();
		subParams.SetValues(string.Empty, "1995");
		Serialize(subParams, null);
		
		GoodPopupManager.instance.HideInput();
		
		GoodPopupManager.instance.ShowLoadingPopup();
	}
	#endregion

}
