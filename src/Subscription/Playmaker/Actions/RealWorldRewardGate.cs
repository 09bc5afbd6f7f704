using HutongGames.PlayMaker;
using Subscription.ClientModels;
using Subscription.Tools;

namespace Subscription.Playmaker.Actions
{
    /// <summary>
    /// Entered once the mystery box is tapped: asks the server for the number's real-world prize and
    /// hands the answer to the owner's IRealWorldRewardHandler; with none, or no answer, the
    /// handler picks an in-game one. Finishes either way.
    /// </summary>
    [ActionCategory("Subscription")]
    public class RealWorldRewardGate : FsmStateAction
    {
        public override void OnEnter()
        {
            SubscriptionClientAPI.GetRealWorldReward(OnGetRealWorldRewardSuccess, OnGetRealWorldRewardFailed);
        }

        private void OnGetRealWorldRewardSuccess(GetRealWorldRewardResult result)
        {
            Owner.GetComponent<IRealWorldRewardHandler>().OnLoadedRealWorldReward(result.data != null, result.data);
            Finish();
        }

        private void OnGetRealWorldRewardFailed(SubscriptionError error)
        {
            Owner.GetComponent<IRealWorldRewardHandler>().OnLoadedRealWorldReward(false, null);
            Finish();
        }
    }
}
