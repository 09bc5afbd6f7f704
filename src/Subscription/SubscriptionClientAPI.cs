/*
 * Turns each public call into one form POST and parses the answer into the result class the
 * caller's onSuccess takes. The public methods only choose the transaction type (or request
 * model), the save and that result class. Both Send overloads build the form and hand the WWW to
 * Call, which runs as a coroutine on the lazily made Runner. Call picks the callback once the
 * download ends. The cached number and SubscriptionSettings.Instance.BaseUrl are read when Send
 * runs, so they have to be set before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Subscription.ClientModels;
using Subscription.Serialization.JsonFx;
using UnityEngine;

namespace Subscription
{
    /// <summary>
    /// The calls to the subscription server. Each answers through exactly one of its callbacks.
    /// A call POSTs the request model as JSON ("request"), the cached number ("min") and the save
    /// ("saveData") to SubscriptionSettings.Instance.BaseUrl; the answer is a ResponseModelBase, or
    /// {"Error": a SubscriptionErrorCode name}.
    /// </summary>
    public static class SubscriptionClientAPI
    {
        // The requests run as coroutines on a hidden object kept through scene loads.
        private class Runner : MonoBehaviour
        {
        }

        /// <summary>
        /// Made on the first Send and reused; Unity's null check also makes a new one if its object
        /// was destroyed.
        /// </summary>
        private static Runner runner;

        public static void Subscribe(Action<SubscribeResult> onSuccess, Action<SubscriptionError> onFailure)
        {
            Send(TransactionTypeCode.SUBSCRIBE, null, onSuccess, onFailure);
        }

        public static void Unsubscribe(Action<UnsubscribeResult> onSuccess, Action<SubscriptionError> onFailure)
        {
            Send(TransactionTypeCode.UNSUBSCRIBE, null, onSuccess, onFailure);
        }

        public static void ClearData(Action<ClearDataResult> onSuccess, Action<SubscriptionError> onFailure)
        {
            Send(TransactionTypeCode.CLEAR_NUMBER, null, onSuccess, onFailure);
        }

        /// <summary>
        /// Sends the save JSON along with the status request.
        /// </summary>
        public static void GetSubscriptionStatus(string saveDataJSON, Action<GetSubscriptionStatusResult> onSuccess, Action<SubscriptionError> onFailure)
        {
            // The save JSON goes in the saveData field; every other call here passes null, which
            // is sent as an empty field.
            Send(TransactionTypeCode.GET_SUBSCRIPTION_STATUS, saveDataJSON, onSuccess, onFailure);
        }

        public static void GetRealWorldReward(Action<GetRealWorldRewardResult> onSuccess, Action<SubscriptionError> onFailure)
        {
            Send(TransactionTypeCode.GET_REALWORLD_REWARD, null, onSuccess, onFailure);
        }

        public static void GetBulletin(Action<GetBulletinResult> onSuccess, Action<SubscriptionError> onFailure)
        {
            Send(TransactionTypeCode.GET_BULLETIN, null, onSuccess, onFailure);
        }

        /// <summary>
        /// The number is cached by the request (it goes out as "min").
        /// </summary>
        public static void GetVerificationCode(bool isResend, string mobileNumber, Action<GetVerificationCodeResult> onSuccess, Action<SubscriptionError> onFailure)
        {
            Send(GetVerificationCodeRequest.Create(isResend, mobileNumber), null, onSuccess, onFailure);
        }

        private static void Send<T>(TransactionTypeCode type, string saveData, Action<T> onSuccess, Action<SubscriptionError> onFailure) where T : SubscriptionModelBase, new()
        {
            // Calls whose request is only the transaction type come through here;
            // GetVerificationCode builds its own request model and goes straight to the overload
            // below.
            Send(new RequestModelBase { TransactionType = type }, saveData, onSuccess, onFailure);
        }

        private static void Send<T>(RequestModelBase request, string saveData, Action<T> onSuccess, Action<SubscriptionError> onFailure) where T : SubscriptionModelBase, new()
        {
            WWWForm form = new WWWForm();
            form.AddField("request", JsonWriter.Serialize(request));
            // The number is read from PlayerPrefs at this point; with none cached, min is sent
            // empty.
            form.AddField("min", SubscriptionAccount.cachedMobileNumber);
            form.AddField("saveData", saveData ?? string.Empty);
            if (runner == null)
            {
                GameObject go = new GameObject("SubscriptionClientAPI");
                // Without this, a scene load would destroy the runner and stop any request still
                // waiting for its answer.
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.StartCoroutine(Call(new WWW(SubscriptionSettings.Instance.BaseUrl, form), onSuccess, onFailure));
        }

        private static IEnumerator Call<T>(WWW www, Action<T> onSuccess, Action<SubscriptionError> onFailure) where T : SubscriptionModelBase, new()
        {
            // Resumes once the WWW has finished, with or without an error.
            yield return www;

            SubscriptionError error = new SubscriptionError();
            if (!string.IsNullOrEmpty(www.error))
            {
                error.Error.Value = "WWW error: " + www.error;
            }
            else
            {
                // The answer is read twice: loosely here, only to look for an Error key, and then
                // into T by its Handle.
                Dictionary<string, object> answer = JsonReader.Deserialize<Dictionary<string, object>>(www.text);
                object code;
                if (!answer.TryGetValue("Error", out code))
                {
                    // Any answer without an Error key counts as success, whatever its status
                    // values; {"ResponseStatus":"2"} still reaches onSuccess, so the caller reads
                    // response.ResponseStatus. The new() constraint on T is what lets the result
                    // be made here.
                    T result = new T();
                    result.Handle(www.text);
                    onSuccess(result);
                    // Leaving here keeps onFailure from also running after a success.
                    yield break;
                }
                // For {"Error":"INVALID_CREDENTIALS"} Value becomes "INVALID_CREDENTIALS", which
                // IsEqual(SubscriptionErrorCode.INVALID_CREDENTIALS) matches.
                error.Error.Value = code.ToString();
            }
            onFailure(error);
        }
    }
}
