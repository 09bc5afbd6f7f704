using UnityEngine;

public class AnalyticsClass : ElnovexSingleton<MonoBehaviour> {
	private static AnalyticsClass _instance;
	public GoogleAnalyticsV4 gaObject;

		
	public static AnalyticsClass Instance { get; private set; }
	// Use this for initialization
	void Start () {

		// AppsFlyer runs only on Android; the GA session below starts on every platform.
		if (Application.platform == RuntimePlatform.Android) {
			AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
			AppsFlyer.setAppID ("YOUR_APP_ID");
			AppsFlyer.setIsDebug (true);

            // Existing Only Android Set Listener  
            AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");

            // Get conversion data callback
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks",
                                         "didReceiveConversionData",
                                         "didReceiveConversionDataWithError");



            // Start AppsFlyer Tracking
            AppsFlyer.trackAppLaunch();
		}


		// gaObject must be assigned in the scene, or every call here throws.
		gaObject.StartSession ();

	}

	void Awake()
	{
		//for singleton to remain after scene
		if (Instance != null && Instance != this){
            Destroy (gameObject);
		}
		else {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}

	}
		
	// Update is called once per frame
	void Update () {
		

	}

	public void Init(){
		
	}

	/// <summary>
	/// Sends the event with default value.
	/// </summary>
	/// <param name="category">Category.</param>
	/// <param name="action">Action.</param>
	/// <param name="label">Label.</param>
	public void SendEvent(string category, string action, string label)
	{
		// Events without a value count as 1.
		SendEvent (category, action, label, 1);
	}

	/// <summary>
	/// Sends the event by specifying value.
	/// </summary>
	/// <param name="category">Category.</param>
	/// <param name="action">Action.</param>
	/// <param name="label">Label.</param>
	/// <param name="value">Value.</param>
	public void SendEvent(string category, string action, string label, long value)
	{
		gaObject.LogEvent (category, action, label, value);
		// Sends queued hits right away instead of waiting for periodic dispatch.
		gaObject.DispatchHits ();
	}

	public void SendView(string screen)
	{
		gaObject.LogScreen (screen);
		gaObject.DispatchHits ();
	}
	   
    


}
