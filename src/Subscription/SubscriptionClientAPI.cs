using System;
using Subscription.ClientModels;

namespace Subscription
{
	/// <summary>
	/// The calls to the subscription server. Each answers through exactly one of its callbacks.
	/// </summary>
	public static class SubscriptionClientAPI
	{
		public static void Subscribe(Action<SubscribeResult> onSuccess, Action<SubscriptionError> onFailure)
		{
		}

		public static void Unsubscribe(Action<UnsubscribeResult> onSuccess, Action<SubscriptionError> onFailure)
		{
		}

		public static void ClearData(Action<ClearDataResult> onSuccess, Action<SubscriptionError> onFailure)
		{
		}

		/// <summary>
		/// Sends the save JSON along with the status request.
		/// </summary>
		public static void GetSubscriptionStatus(string saveDataJSON, Action<GetSubscriptionStatusResult> onSuccess, Action<SubscriptionError> onFailure)
		{
		}

		public static void GetBulletin(Action<GetBulletinResult> onSuccess, Action<SubscriptionError> onFailure)
		{
		}

		public static void GetVerificationCode(bool isResend, string mobileNumber, Action<GetVerificationCodeResult> onSuccess, Action<SubscriptionError> onFailure)
		{
		}
	}
}
