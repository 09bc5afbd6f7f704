/*
 * PlayMaker action that, on entering its state, switches the owning object's
 * SubscriptionFlowSwitch to the subscription flow when isEnabled is true and to the offline flow
 * otherwise.
 */
using UnityEngine;
using HutongGames.PlayMaker;

using Subscription;
using Subscription.ClientModels;
using ShockUI;

namespace Subscription.Playmaker.Actions
{
    [ActionCategory("Subscription")]
    public class EnableSubscriptionFlow : FsmStateAction
    {
        public FsmBool isEnabled;

        public override void Reset()
        {
        }
        
        public override void OnEnter()
        {
            if(isEnabled.Value)
            {
                // The owner must carry a SubscriptionFlowSwitch component, since GetComponent
                // returns null otherwise.
                Owner.GetComponent<SubscriptionFlowSwitch>().EnableSubscriptionFlow();
            }
            else
            {
                Owner.GetComponent<SubscriptionFlowSwitch>().EnableOfflineFlow();
            }
        }
    }
}
