// Stand-in for GoogleAnalyticsV4 and AppsFlyer (analytics services, plain stand-ins): each hit is logged.
using UnityEngine;

/// <summary>
/// Only logs; unlike the plugin, no hit reaches Google Analytics.
/// </summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession()
	{
		Debug.Log("GA: start session");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("GA event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}

	public void LogScreen(string title)
	{
		Debug.Log("GA screen: " + title);
	}

	public void DispatchHits()
	{
		Debug.Log("GA: dispatch hits");
	}
}

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		Debug.Log("AppsFlyer key: " + key);
	}

	public static void setAppID(string appleAppId)
	{
		Debug.Log("AppsFlyer app id: " + appleAppId);
	}

	public static void setIsDebug(bool shouldEnable)
	{
		Debug.Log("AppsFlyer debug: " + shouldEnable);
	}

	/// <summary>
	/// The callback names are ignored, so no callback ever arrives.
	/// </summary>
	public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
	{
		Debug.Log("AppsFlyer in-app listener: " + aObject);
	}

	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
	{
		Debug.Log("AppsFlyer conversion data: " + callbackObject);
	}

	public static void trackAppLaunch()
	{
		Debug.Log("AppsFlyer: app launch");
	}
}
