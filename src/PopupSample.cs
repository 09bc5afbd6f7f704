/*
 * Sample hooks that open each kind of popup through PopupCore, either with empty local callbacks
 * or with a callback handed in by the caller. Rate-us also shows a loading popup for five seconds.
 * Registration here hides the input as soon as a value arrives, unlike the button-driven check in
 * PopupController.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using Elnovex;


public class PopupSample : MonoBehaviour
{

    void Start()
    {
		 
    }

    void Update()
    {

    }


    public void OnClickPopupErrorGeneric()
    {
        PopupCore.instance.ShowGenericError("no more tickets", "ok");
    }

    public void OnClickGeneric1Button()
    {
        PopupCore.instance.ShowGeneric1ButtonPopup("Title-Generic-1", "This is a generic 1 button popup.", "Ok", OnClickGeneric1, null);
    }

    public void OnClickGeneric2Button()
    {
        PopupCore.instance.ShowGeneric2ButtonPopup("Title-Generic-2", "This is a generic 2 button popup", "Ok1", "Ok2", OnClickGeneric2, null);
    }

    public void OnClickRateUs()
    {
        PopupCore.instance.ShowRateUs(OnClickGeneric2);
        GoodPopupManager.instance.ShowLoadingPopup();

        // Invoke looks the method up by name, so renaming HideLoadingPopup stops the timer without
        // any error. The loading popup hides after 5 seconds whether or not the rate-us popup was
        // answered.
        Invoke("HideLoadingPopup", 5);
    }

    void HideLoadingPopup()
    {
        GoodPopupManager.instance.HideLoadingPopup();
    }


    public void OnClickGeneric3Button()
    {
        // Uses the same decor set as OnEndContinueLevel, but the results go to OnClickGeneric2.
        PopupCore.instance.ShowGeneric2ButtonPopup("Continue?", "Lola Nidora sayings!", "Yes", "No", OnClickGeneric2, new List<PopupDecors>() { PopupDecors.Overlay, PopupDecors.Left, PopupDecors.Top });
    }
	
	public void OnEndContinueLevel(UnityAction<int> callback, string dialogValue)
	{
        // Shows the revive question with overlay, left and top decor and hands the caller's
        // callback to it.
        PopupCore.instance.ShowGeneric2ButtonPopup("Continue?", "Do you want to use a heart to revive?", "Yes", "No", callback, new List<PopupDecors>() { PopupDecors.Overlay, PopupDecors.Left, PopupDecors.Top });
	}

    public void OnLevelUp(UnityAction<int> callback, string dialogValue)
    {
        // The level-up popup adds right-side decor to the overlay, left and top set.
        PopupCore.instance.ShowLevelupdatePopup(callback, new List<PopupDecors>() { PopupDecors.Overlay, PopupDecors.Left, PopupDecors.Right, PopupDecors.Top });
    }

    public void OnClickedStart(UnityAction<int> callback, string dialogValue)
	{
        PopupCore.instance.showStartButtonPopup("Play", callback, new List<PopupDecors>() { PopupDecors.Overlay, PopupDecors.Left, PopupDecors.Right, PopupDecors.Top });
	}
	

    private void OnClickGeneric1(int buttonIndex)
    {
        
    }

    /// <summary>
    /// Shared by the two-button, rate-us and Continue samples, so their button presses have no
    /// effect here.
    /// </summary>
    private void OnClickGeneric2(int buttonIndex)
    {
        
    }

    public void OnClickPopupInputGeneric()
    {
        
    }

    public void OnClickPopupConfirmationGeneric()
    {
        
    }

    public void OnClickPopupVerification()
    {
        PopupCore.instance.ShowVerification(OnVerificationButton, OnVerificationInput, OnVerificationToggle);
    }

    public void OnClickPopupRegistration()
    {
        PopupCore.instance.ShowRegistration(OnRegistrationButton, OnRegistrationInput);
    }

    void OnRegistrationInput(string value)
    {
        // Any value, even an empty one, sets the status and hides the input popup at once; the
        // registration button only logs.
        Debug.Log("input: " + value);
        GoodPopupManager.instance.ChangeInputPopupStatus("button-pressed");
        GoodPopupManager.instance.HideInput();
    }

    void OnRegistrationButton(int buttonIndex)
    {
        Debug.Log("button: " + buttonIndex);
    }

    void OnVerificationInput(string value)
    {
        Debug.Log("input: " + value);
        GoodPopupManager.instance.ChangeInputPopupStatus("button-pressed");
    }

    void OnVerificationButton(int buttonIndex)
    {
        Debug.Log("button: " + buttonIndex);
        // Verification closes on any button index; typed values only change the status text.
        GoodPopupManager.instance.HideInput();
    }

    void OnVerificationToggle(bool toggle)
    {
        Debug.Log("toggle: " + toggle);
    }
}
