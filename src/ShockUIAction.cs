/*
 * PlayMaker state action that checks every frame whether the owner's transform still has a running
 * DOTween tween, and once none is running sends the configured event and finishes.
 */
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("ShockUI")]
[Tooltip("This is a Sample ShockUIAction")]
public class ShockUIAction : FsmStateAction
{
	[RequiredField]
	[Tooltip("NGUI Parent widget. All children of this widget will be faded in")]
	public FsmEvent sendEvent;

	public override void Reset()
	{

	}

	public override void OnEnter()
	{

	}

	public override void OnUpdate()
	{
		if(!DOTween.IsTweening(Owner.transform))
		{
			Fsm.Event(sendEvent);
			Finish();
		}
	}


}
