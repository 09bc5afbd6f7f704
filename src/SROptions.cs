/*
 * Serves as one shared options object whose public methods start subscription server calls and
 * whose private handlers react to the results. Each method first shows a "Loading" cover, and only
 * the success handlers hide it again. Property change listeners are told about changes through
 * OnPropertyChanged. The nested attributes carry range, step, sort and display-name metadata for
 * properties and methods.
 */
using System;
using UnityEngine;
using System.ComponentModel;
using ShockUI;
using Subscription;
using Subscription.ClientModels;

public delegate void SROptionsPropertyChanged(SROptions sender,string propertyName);

public class SROptions
{
    /// <summary>
    /// Created once when the type is first used, and Current returns this same instance every time,
    /// so all callers share its events and state.
    /// </summary>
    private static readonly SROptions _current = new SROptions();
    public static SROptions Current
    {
        get { return _current; }
    }

    public event SROptionsPropertyChanged PropertyChanged;

    /// <summary>
    /// Passes this instance and the given name to every subscriber; the null check makes the call
    /// do nothing when no one has subscribed.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }

    public delegate void CallFSMEvent();
    public static event CallFSMEvent OnCallCheck;

    //SUBSCRIPTION CHEATS
    private string sampleSaveDataStr = "{\"coins\":1,\"gems\":19,\"highScore\":0,\"costumes\":[\"Default\",\"Safari\",\"Bon Voyage\",\"Market Aisle\"],\"levels\":[\"Default\",\"Safari\",\"Bon Voyage\",\"Market Aisle\"],\"highScores\":[3350,0,0,0],\"isUsed\":\"Market Aisle\",\"theEmpressLevel\":0,\"magneticBagLevel\":0,\"partyTimeLevel\":0,\"kaChingLevel\":0,\"powerupTheEmpress\":0,\"powerupMagneticBag\":0,\"powerupPartyTime\":0,\"powerupKaChing\":0,\"boostTime\":0,\"scoreMultiplier\":1,\"tutorialDone\":true,\"boxesOpenedCnt\":0,\"boosterInventory\":[1,0],\"multiplierInventory\":[0,0],\"unlockedLevels\":[\"Default\",\"Safari\",\"Bon Voyage\",\"Market Aisle\"]}";

    [Category("SUBSCRIPTION CHEAT")]
    public void Subscribe()
    {
        // The cover stays up until OnSubscribeSuccess hides it, and no other code shown here hides
        // it.
        Singleton<ShockNotificationManager>.Instance.ShowCover("Loading", -1f);
        SubscriptionClientAPI.Subscribe(OnSubscribeSuccess, OnSubscribeFailed);
    }

    [Category("SUBSCRIPTION CHEAT")]
    public void Unsubscribe()
    {
        Singleton<ShockNotificationManager>.Instance.ShowCover("Loading", -1f);
        SubscriptionClientAPI.Unsubscribe(OnUnsubscribeSuccess, OnUnsubscribeFailed);
    }

    [Category("SUBSCRIPTION CHEAT")]
    public void ClearData()
    {
        Singleton<ShockNotificationManager>.Instance.ShowCover("Loading", -1f);
        SubscriptionClientAPI.ClearData(OnClearDataSuccess, OnClearDataFailed);
    }

    [Category("SUBSCRIPTION CHEAT")]
    public void SaveDataToServer()
    {
        Singleton<ShockNotificationManager>.Instance.ShowCover("Loading", -1f);
        // Despite the method's name, this sends the fixed sample JSON string through
        // GetSubscriptionStatus, and OnSaveDataSuccess handles the reply.
        SubscriptionClientAPI.GetSubscriptionStatus(sampleSaveDataStr, OnSaveDataSuccess, OnSaveDataFailed);
    }

    void OnSubscribeSuccess(SubscribeResult result)
    {
        Debug.Log("OnSubscribeSuccess-----");
        Singleton<ShockNotificationManager>.Instance.HideCover(true);
    }

    void OnSubscribeFailed(SubscriptionError error)
    {
    }

    //unsubscriptionCheat-----
    void OnUnsubscribeSuccess(UnsubscribeResult result)
    {
        Debug.Log("OnUnsubscribeSuccess-----");
        Singleton<ShockNotificationManager>.Instance.HideCover(true);
    }

    void OnUnsubscribeFailed(SubscriptionError error)
    {

    }

    //clearData----
    void OnClearDataSuccess(ClearDataResult result)
    {
        Singleton<ShockNotificationManager>.Instance.HideCover(true);

		// Once the server clear succeeds, every locally stored PlayerPrefs key is deleted as well,
		// so local preferences are wiped along with the server data.
		PlayerPrefs.DeleteAll();
    }

    void OnClearDataFailed(SubscriptionError error)
    {

    }

    //save data----
    void OnSaveDataSuccess(GetSubscriptionStatusResult result)
    {
        Singleton<ShockNotificationManager>.Instance.HideCover(true);

    }

    void OnSaveDataFailed(SubscriptionError error)
    {

    }

    /// <summary>
    /// Min and Max are stored exactly as given; nothing checks that Min is at most Max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : Attribute
    {
        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public readonly double Max;
        public readonly double Min;
    }

    /// <summary>
    /// The step value is stored without checks, so zero or negative increments are accepted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : Attribute
    {
        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }

        public readonly double Increment;
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class SortAttribute : Attribute
    {
        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }

        public readonly int SortPriority;
    }

    /// <summary>
    /// Because this type is nested, the simple name DisplayName inside SROptions resolves to it
    /// rather than to System.ComponentModel.DisplayNameAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string name)
        {
            Name = name;
        }

        public readonly string Name;
    }
}
