/*
 * Opens sample popups from methods marked with the EasyEditor Inspector attribute, each calling
 * PopupCore or the GoodPopupManager singleton once. Most popups report back to callbacks that only
 * log the button index, text or toggle value they receive; OnPause and OnOkayPress ignore theirs.
 * While enabled, it also subscribes to the manager's static popup start and end events and logs
 * each popup name.
 */
using System.Collections.Generic;
using UnityEngine;
using Elnovex;

public class PopupSampler : MonoBehaviour {

	public List<string> popups;

	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	void OnEnable() {
		// Unsubscribing first keeps a single handler on each event even if OnEnable runs twice
		// without OnDisable between.
		GoodPopupManager.OnPopupStarted -= OnPopupStarted; 
		GoodPopupManager.OnPopupStarted += OnPopupStarted; 

		GoodPopupManager.OnPopupEnded -= OnPopupEnded;
		GoodPopupManager.OnPopupEnded += OnPopupEnded; 
	}

	void OnDisable() {
		// Removes both handlers so the static events stop calling this component once it is
		// disabled.
		GoodPopupManager.OnPopupEnded -= OnPopupEnded; 
		GoodPopupManager.OnPopupStarted -= OnPopupStarted; 
	}

	[EasyEditor.Inspector]
	public void Settings() {
		ElnovexSingleton<GoodPopupManager>.instance.
			ShowSettingsPopup(OnButtonCallback);
	}
	
	[EasyEditor.Inspector]
	public void ShowContinue() {
		PopupCore.instance.ShowContinuePopup(OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowGameOver() {
		PopupCore.instance.ShowGameOver(
			"Game Over",
			"Play Again",
			"Main Menu",
			OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowRateUs() {
		PopupCore.instance.ShowRateUs(OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowNotEnoughCoins() {
		// Passes a blank third string where BoosterGroupDisplay passes the gem price.
		PopupCore.instance.ShowNotEnough(
			"Not enough coins!",
			"Buy missing coins?",
			" ",
			OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowUnlockArea() {
		// Only the middle text is filled in; the first and third strings are empty.
		PopupCore.instance.ShowUnlockArea(
			string.Empty,
			"Earn 9999 pts. at\n Town Name \nto unlock or",
			string.Empty,
			OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowPause() {
		PopupCore.instance.ShowPause(
			"PAUSE",
			"QUIT",
			OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowOutfitNotif() {
		PopupCore.instance.ShowOutfitNotif(
			"Get Safari Outfit?",
			"Buy it using Gems",
			"Play",
			"50",
			OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowResults() {
		PopupCore.instance.ShowResultsPopup(OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ShowNotification() {
		// Takes no callback, so nothing is logged for this popup.
		PopupCore.instance.ShowInstructionNotification("Rescue the team!",
		                                               2f);
	}

	[EasyEditor.Inspector]
	public void ShowRegister() {
		// Registration takes a button and a text-field callback; verification adds a toggle
		// callback.
		PopupCore.instance.ShowRegistration(OnButtonCallback, OnTextFieldCallback);
	}

	[EasyEditor.Inspector]
	public void ShowVerify() {
		// The OnToggleCallback overload bound is the one whose parameter matches the delegate type
		// ShowVerification expects.
		PopupCore.instance.
			ShowVerification(OnButtonCallback, OnTextFieldCallback, OnToggleCallback);
	}

	[EasyEditor.Inspector]
	public void ShowGenericPopup1() {
		// Both generic samples route presses to OnOkayPress, which ignores them, and pass the
		// Overlay decor.
		PopupCore.instance.
			ShowGeneric1ButtonPopup("SAMPLE POP UP", "SAMPLE BODY." , "Okay", 
			                        OnOkayPress, new List<PopupDecors>() { PopupDecors.Overlay });
	}

	[EasyEditor.Inspector]
	public void ShowGenericPopup2() {
		PopupCore.instance.
			ShowGeneric2ButtonPopup("SAMPLE POP UP", "SAMPLE BODY.", "Okay", "Cancel",                                
			                        OnOkayPress, new List<PopupDecors>() { PopupDecors.Overlay });
	}

	[EasyEditor.Inspector]
	public void ShowMysteryBox() {
		// Presses go to OnPressMysteryBox, which logs the index.
		ElnovexSingleton<GoodPopupManager>.instance.
			ShowMysteryBoxPopup("Congratulations! You have won a mystery reward!",
			                        "Tap to open!", OnPressMysteryBox);

	}

	[EasyEditor.Inspector]
	public void ShowGemContinue() {
		// Opens a popup by string id with only a callback.
		ElnovexSingleton<GoodPopupManager>.instance.
			ShowGenericPopup("GemContinue-Popup", OnButtonCallback);
	}

	[EasyEditor.Inspector]
	public void ForceHidePopup() {
		// Plays the mystery box's RestartAnim state before hiding the popup.
		ElnovexSingleton<GoodPopupManager>.instance.MysteryBoxPlayAnim("RestartAnim", 0);
		PopupCore.instance.HidePopup();
	}

	[EasyEditor.Inspector]
	public void ForceHideInput() {
		ElnovexSingleton<GoodPopupManager>.instance.HideInput();
	}

	[EasyEditor.Inspector]
	public void ShowLoading() {
		ElnovexSingleton<GoodPopupManager>.instance.ShowLoadingPopup();
	}

	[EasyEditor.Inspector]
	public void HideLoading() {
		ElnovexSingleton<GoodPopupManager>.instance.HideLoadingPopup();
	}

	[EasyEditor.Inspector]
	public void CheckIP() {

	}

	[EasyEditor.Inspector]
	public void ShowPauseInstant() {
		// Presses go to OnPause, which does nothing.
		ElnovexSingleton<GoodPopupManager>.instance
            .ShowGenericPopup("Pause-Instant-Popup", OnPause);

	}

	[EasyEditor.Inspector]
	public void ShowGeneric2ButtonNoPause() {
		// This overload takes the title, body and both button labels directly.
		ElnovexSingleton<GoodPopupManager>.instance.ShowGenericPopup("Generic-2Button_NoPause", 
		                                                            string.Empty, 
		                                                            "Do you wish to quit the game?", 
		                                                            "Yes", "No", OnButtonCallback, new List<PopupDecors>() { PopupDecors.Overlay });

	}

	[EasyEditor.Inspector]
	public void ShowInGameQuit() {
		ElnovexSingleton<GoodPopupManager>.instance.ShowGenericPopup("InGameQuit", OnButtonCallback);
	}

	private void OnPause(int idx) {

	}

	public void OnPressMysteryBox (int i) {
		Debug.Log("buttonCallback: " + i);
	}

	private void OnOkayPress(int i) {

	}

	private void OnButtonCallback(int i) {
		
		Debug.Log("buttonCallback: " + i);
	}

	private void OnTextFieldCallback(string s) {

		
		Debug.Log("textFieldCallback: " + s);
	}
	
	private void OnToggleCallback(bool isOn) {
		
		
		Debug.Log("toggleCallback: " + isOn);
	}

	private void OnToggleCallback(List<bool> isOn) {
		// Concatenation uses List's ToString, so the log shows the type name rather than each
		// flag.
		Debug.Log("toggleCallback: " + isOn);
	}

	/// <summary>
	/// Handlers for the manager's events, attached in OnEnable.
	/// </summary>
	private void OnPopupStarted(string name) {
	    Debug.Log("popup started : " + name);
	}

	private void OnPopupEnded(string name) {
	    Debug.Log("popup ended : " + name);
	}
}
