/*
 * Holds a PlayMaker state until the account is registered or has a cached mobile number. On entry
 * it finishes at once if the gate is open; otherwise it shows a register popup. The popup's button
 * callback reads the number from the current form, checks its length and requests a verification
 * code. Success caches the number, hides the popup and finishes. Failure only updates the form or
 * log, without finishing.
 */
using Google2u;
using HutongGames.PlayMaker;
using ShockUI;
using Subscription.ClientModels;

namespace Subscription.Playmaker.Actions
{
	[ActionCategory("Subscription")]
	public class OpenRegisterGate : FsmStateAction
	{
		/// <summary>
		/// Read from the form on each button press; copied into the account cache only after a
		/// successful code request.
		/// </summary>
		protected string mobileNumber;

		public OpenRegisterGate()
		{
		}

		public bool IsClosed
		{
			get
			{
				// Closed only when the account is unregistered and no number is cached.
				return !SubscriptionAccount.IsRegistered && string.IsNullOrEmpty(SubscriptionAccount.cachedMobileNumber);
			}
		}

		public override void Reset()
		{
			mobileNumber = null;
		}

		public override void OnEnter()
		{
			if(!IsClosed)
			{
				Finish();
				return;
			}

			ShockNotificationManager.Instance.ShowPopup("Register",
				SubSTR.Instance.GetRow(SubSTR.rowIds.REGISTER_TITLE)._EN,
				SubSTR.Instance.GetRow(SubSTR.rowIds.REGISTER_BODY)._EN, OnRegisterButtonCallback);
		}

		public override void OnExit()
		{
		}

		public override void OnUpdate()
		{
		}

		private void OnRegisterButtonCallback(string buttonName)
		{
			ShockNotificationManager.Instance.ShowCover("Loading", -1f);
			mobileNumber = ShockForm.current.GetInputValue("MobileNumber");

			UnityEngine.Debug.Log("mobile-number: " + mobileNumber);

			// Rejected locally with no request sent, so the cover shown above must be hidden here.
			if(mobileNumber.Length < 11)
			{
				ShockForm.current.UpdateStatus(SubSTR.Instance.GetRow(SubSTR.rowIds.ERROR_REGISTER_INSUFFICIENT_NUMBER)._EN);
				ShockNotificationManager.Instance.HideCover(true);
				return;
			}

			SubscriptionClientAPI.GetVerificationCode(false, mobileNumber, OnGetVerificationCodeSuccess, OnGetVerificationCodeFailed);
		}

		private void OnGetVerificationCodeSuccess(GetVerificationCodeResult result)
		{
			ShockNotificationManager.Instance.HideCover(true);
			UnityEngine.Debug.Log("SUCCESS");

			// Caching the number makes IsClosed false, so later entries finish at once.
			SubscriptionAccount.cachedMobileNumber = mobileNumber;
			ShockNotificationManager.Instance.HidePopup(true);
			Finish();
		}

		private void OnGetVerificationCodeFailed(SubscriptionError error)
		{
			UnityEngine.Debug.Log("ERROR: " + error.Error.Value);

			ShockNotificationManager.Instance.HideCover(true);

			if(error.Error.IsEqual(SubscriptionErrorCode.TELCO_NOT_SUPPORTED))
			{
				ShockForm.current.UpdateStatus(SubSTR.Instance.GetRow(SubSTR.rowIds.ERROR_TELCO_NOT_SUPPORTED)._EN);
				return;
			}

			if(error.Error.IsEqual(SubscriptionErrorCode.INVALID_CREDENTIALS))
			{
				// Invalid credentials are only logged; the form status is left unchanged.
				UnityEngine.Debug.Log(SubSTR.Instance.GetRow(SubSTR.rowIds.ERROR_INVALID_CREDENTIALS)._EN);
				return;
			}

			// Any message containing "WWW" is shortened to a fixed label before it is formatted
			// into the generic error.
			if(error.Error.Value.Contains("WWW"))
			{
				error.Error.Value = "(WWW Error)";
			}

			ShockForm.current.UpdateStatus(string.Format(SubSTR.Instance.GetRow(SubSTR.rowIds.ERROR_GENERIC_CONNECTION)._EN, error.Error.Value));
		}
	}
}
