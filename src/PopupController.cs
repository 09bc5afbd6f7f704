/*
 * Test hooks that open popups through PopupCore and drive a two-step flow: registration, whose
 * entry must be exactly 11 characters, and then verification. The registration input is kept in a
 * field between the input and button callbacks. Status text and hiding go through
 * GoodPopupManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using Elnovex;
using EasyEditor;

public class PopupController : MonoBehaviour 
{
	/// <summary>
	/// Holds the latest registration entry and is reset to null each time registration opens, so a
	/// press before any input fails the length check.
	/// </summary>
	private string minInputVal;

	void Start () {


	}
	
	void Update () 
	{

	}

	public void OnClickPopupErrorGeneric()
	{
		PopupCore.instance.ShowGenericError("no more tickets","ok");
	}

	public void OnClickGeneric1Button()
	{
		PopupCore.instance.ShowGeneric1ButtonPopup("Title-Generic-1","This is a generic 1 button popup.","Ok", OnClickGeneric1,null);
	}

	public void OnClickGeneric2Button()
	{
		PopupCore.instance.ShowGeneric2ButtonPopup("Title-Generic-2","This is a generic 2 button popup","Ok1","Ok2", OnClickGeneric2,null);
	}


	public void OnEndContinueLevel(UnityAction<int> callback)
	{

		// Hands the caller's callback straight to the popup, along with overlay, left and top
		// decor.
		PopupCore.instance.ShowGeneric2ButtonPopup("Continue?","Do you want to use a heart to revive","Yes","No",callback, new List<PopupDecors>() {PopupDecors.Overlay,PopupDecors.Left,PopupDecors.Top});

	}

	private void OnClickGeneric1(int buttonIndex)
	{
		
	}

	private void OnClickGeneric2(int buttonIndex)
	{
		
	}

    [Inspector]
    public void ShowContinue()
    {
        PopupCore.instance.ShowContinuePopup(OnButtonCallback);
        
    }

    void OnButtonCallback(int idx)
    {
        Debug.Log("button-pressed: " + idx);
    }

    void OnClickContinue(int buttonIndex)
    {
        // Index 0 means yes and 1 means no; any other index does nothing.
        if (buttonIndex == 0)
        {
            print("yes");
        }
        else if(buttonIndex == 1)
        {
            print("No");
        }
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
		// Clears any status text and typed number left over from an earlier attempt.
		GoodPopupManager.instance.ChangeInputPopupStatus(string.Empty);
		minInputVal = null;
	}

	void OnRegistrationInput(string value)
	{
		Debug.Log("input: " + value);
		minInputVal = value;
	}

	void OnRegistrationButton(int buttonIndex)
	{
		Debug.Log("button: " + buttonIndex );
		// Any button index runs this check. For example, a 10-character entry fails and shows
		// Invalid Input, while an 11-character entry hides the input popup and opens verification.
		if(minInputVal != null && minInputVal.Length == 11)
		{
			GoodPopupManager.instance.HideInput();
			OnClickPopupVerification();
		}
		else
		{
			GoodPopupManager.instance.ChangeInputPopupStatus("Invalid Input");
		}

	}

	void OnEnable()
	{
	}

	void OnVerificationInput(string value)
	{
		Debug.Log("input: " + value);
		// Typing only sets the status text; hiding waits for a button press in
		// OnVerificationButton.
		GoodPopupManager.instance.ChangeInputPopupStatus("button-pressed");
	}

	void OnVerificationButton(int buttonIndex)
	{
		Debug.Log("button: " + buttonIndex);
		GoodPopupManager.instance.HideInput();
	}

	void OnVerificationToggle(bool toggle)
	{
		Debug.Log("toggle: " + toggle);
	}

	public void OnButtonClickTemp()
	{
	}
}
