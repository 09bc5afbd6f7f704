/*
 * PlayMaker gate that checks every frame and finishes its state once the Facebook SDK reports a
 * logged-in user.
 */
using HutongGames.PlayMaker;
using Subscription.Tools;

using Facebook.Unity;

namespace Subscription.Playmaker.Actions
{
	[ActionCategory("Subscription")]
	public class FacebookLoggedInGate : FsmStateAction
	{
		public override void OnEnter()
		{
		}
		
		public override void OnExit()
		{
		}
		
		public override void OnUpdate()
		{
			if(FB.IsLoggedIn)
			{
				this.Finish();
			}
		}
	}
}
