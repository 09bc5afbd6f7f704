using HutongGames.PlayMaker;
using Subscription.Tools;

namespace Subscription.Playmaker.Actions
{
	/// <summary>
	/// Entered once the mystery box is tapped: hands the owner's IRealWorldRewardHandler its prize.
	/// No real-world prize is offered here, so the handler picks an in-game one.
	/// </summary>
	[ActionCategory("Subscription")]
	public class RealWorldRewardGate : FsmStateAction
	{
		public override void OnEnter()
		{
			Owner.GetComponent<IRealWorldRewardHandler>().OnLoadedRealWorldReward(false, null);
			Finish();
		}
	}
}
