using System.Collections.Generic;
using UnityEngine.Events;
using Elnovex;

/// <summary>
/// The game's popups by kind: each Show method opens its prefab through GoodPopupManager with the
/// given texts. Button indexes go to the callback; 0 is always the closing button.
/// </summary>
public class PopupCore : ElnovexSingleton<PopupCore>
{
	GoodPopupManager Manager
	{
		get { return ElnovexSingleton<GoodPopupManager>.instance; }
	}

	/// <summary>
	/// Button 1 carries the gem price of the missing coins.
	/// </summary>
	public void ShowNotEnough(string title, string body, string gemPrice, UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("NotEnoughCoins-Popup", title, body, "CANCEL", gemPrice, callback);
	}

	public void ShowNotEnoughCoinsAndGems(UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("NotEnoughCoinsAndGems-Popup", "Not enough coins!", "You don't have enough coins or gems.", "OK", callback);
	}

	public void ShowBuyUsingCoins(string body, string buttonText, UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("GenericUseCoins-Popup", string.Empty, body, "CANCEL", buttonText, callback);
	}

	/// <summary>
	/// Button 1 carries the gem price of the area.
	/// </summary>
	public void ShowUnlockArea(string title, string body, string gemPrice, UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("Unlock-Popup", title, body, "CANCEL", gemPrice, callback);
	}

	/// <summary>
	/// Button 1 opens the partner game, button 2 carries the gem price.
	/// </summary>
	public void ShowOutfitNotif(string title, string body, string playText, string gemPrice, UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("OutfitNotif-Popup", title, body, "CANCEL", playText, gemPrice, callback);
	}

	public void ShowInGameTutorial(string title, string body, string buttonText, UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("Tutorial-Popup", title, body, buttonText, callback);
	}

	public void ShowGenericError(string text, string buttonText)
	{
		Manager.ShowErrorPopup(text, buttonText, null);
	}

	public void ShowGeneric1ButtonPopup(string title, string body, string buttonText, UnityAction<int> callback, List<PopupDecors> decors)
	{
		Manager.ShowGenericPopup("Generic-1Button", title, body, buttonText, callback, decors);
	}

	public void ShowGeneric2ButtonPopup(string title, string body, string button1Text, string button2Text, UnityAction<int> callback, List<PopupDecors> decors)
	{
		Manager.ShowGenericPopup("Generic-2Button", title, body, button1Text, button2Text, callback, decors);
	}

	public void ShowRateUs(UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("RateUs-Popup", callback);
	}

	public void ShowLevelupdatePopup(UnityAction<int> callback, List<PopupDecors> decors)
	{
		Manager.ShowGenericPopup("LevelUp-Popup", callback, decors);
	}

	public void showStartButtonPopup(string buttonText, UnityAction<int> callback, List<PopupDecors> decors)
	{
		Manager.ShowGenericPopup("Start-Popup", string.Empty, string.Empty, buttonText, callback, decors);
	}

	public void ShowRegistration(UnityAction<int> buttonCallback, UnityAction<string> inputCallback)
	{
		Manager.ShowRegistrationPopup("ENTER YOUR MOBILE NUMBER", buttonCallback, "Enter Mobile Number", string.Empty, inputCallback);
	}

	public void ShowVerification(UnityAction<int> buttonCallback, UnityAction<string> inputCallback, UnityAction<bool> toggleCallback)
	{
		Manager.ShowVerificationPopup("DID YOU RECEIVE THE VERIFICATION CODE?", "RESEND CODE", "SUBMIT", buttonCallback, "Enter Verification Code", string.Empty, inputCallback, "terms and conditions", toggleCallback, new List<PopupDecors> { PopupDecors.Overlay });
	}

	public void ShowContinuePopup(UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("Continue-Popup", callback);
	}

	/// <summary>
	/// The title is also the body, as the game's own game-over call has it.
	/// </summary>
	public void ShowGameOver(string title, string button1Text, string button2Text, UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("GameOver-Popup", title, title, button1Text, button2Text, callback);
	}

	/// <summary>
	/// Button 0 resumes, button 1 carries quitText.
	/// </summary>
	public void ShowPause(string title, string quitText, UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("Pause-Popup", title, string.Empty, "RESUME", quitText, callback);
	}

	public void ShowResultsPopup(UnityAction<int> callback)
	{
		Manager.ShowGenericPopup("GameOver-Popup", callback);
	}

	public void ShowInstructionNotification(string text, float seconds)
	{
		Manager.ShowNotificationPopup("Instruction-Notification", text, seconds);
	}

	public void HidePopup()
	{
		Manager.HidePopup();
	}
}
