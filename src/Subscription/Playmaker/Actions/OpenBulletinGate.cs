/*
 * PlayMaker action that loads a bulletin on entering its state, either a built-in sample when
 * isSample is set or one fetched through SubscriptionClientAPI.GetBulletin. On success the
 * bulletin is serialized to JSON and compared with SubscriptionAccount.BulletinJSON; a changed,
 * non-null bulletin replaces the stored copy and is flagged fresh. The owner's IBulletinHandler
 * then receives the data if isCallInterface is set, and the action finishes. On failure the
 * notification cover is hidden and the handler gets null, without finishing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

using Subscription;
using Subscription.ClientModels;
using Subscription.Tools;
using ShockUI;
using System;

namespace Subscription.Playmaker.Actions
{
    [ActionCategory("Subscription")]
    public class OpenBulletinGate : FsmStateAction
    {
        public FsmBool isSample;
        public FsmBool isCallInterface;

        public override void Reset()
        {
        }
        
        public override void OnEnter()
        {
            Open();
        }

        protected void Open()
        {
            if(isSample.Value)
            {
                BulletinData bulletinData = new BulletinData();
                bulletinData.Hyperlink = "https://apps.example/store/details?id=com.example.samplegame&hl=en";
                bulletinData.ImageUrl = "http://images.example/samples/bulletin-sample.jpg";

                GetBulletinResult data = new GetBulletinResult();
                data.data = bulletinData;

                // The sample runs the same success handler synchronously and returns before any
                // API call.
                OnGetBulletinSuccess(data);

                return;
            }

            SubscriptionClientAPI.GetBulletin(OnGetBulletinSuccess, OnGetBulletinFailed);
        }
        
        public override void OnExit()
        {
        }
        
        public override void OnUpdate()
        {
        }
        
        private void OnGetBulletinSuccess(GetBulletinResult result)
        {
            string currentBulletinJSON = Subscription.Serialization.JsonFx.JsonWriter.Serialize(result.data);

            // Comparing JSON text means refetching an identical bulletin leaves IsFreshBulletin
            // untouched.
            if((result.data != null) && (!SubscriptionAccount.BulletinJSON.Equals(currentBulletinJSON)))
            {
                SubscriptionAccount.BulletinJSON = currentBulletinJSON;
                SubscriptionAccount.IsFreshBulletin = true;
            }

            if(isCallInterface.Value)
            {
                Owner.GetComponent<IBulletinHandler>().OnBulletinLoaded(result.data);
            }

            Finish();
        }
        
        private void OnGetBulletinFailed(SubscriptionError error)
        {
            ShockNotificationManager.Instance.HideCover(true);
            // The handler is called here even when isCallInterface is false.
            Owner.GetComponent<IBulletinHandler>().OnBulletinLoaded(null);
        }
        
        private void OnGenericErrorButtonCallback(string buttonName)
        {
        }
    }
}
