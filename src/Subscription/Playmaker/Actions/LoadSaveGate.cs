using HutongGames.PlayMaker;
using Subscription.ClientModels;
using Subscription.Tools;
using UnityEngine;

namespace Subscription.Playmaker.Actions
{
    /// <summary>
    /// Asks the number's status, sending the owner's ISaveHandler export, and hands a save the
    /// server holds to the handler's import. Finishes either way.
    /// </summary>
    [ActionCategory("Subscription")]
    public class LoadSaveGate : FsmStateAction
    {
        public override void OnEnter()
        {
            SubscriptionClientAPI.GetSubscriptionStatus(Owner.GetComponent<ISaveHandler>().ExportSaveJSON(), OnStatusSuccess, OnStatusFailed);
        }

        private void OnStatusSuccess(GetSubscriptionStatusResult result)
        {
            // Only a first run is restored: the import ends it and removes its tutorial.
            if (result.HasSaveData && !PlayerPrefs.HasKey(PrefsKeyNames.GAME_SCREEN_FIRST_RUN))
            {
                Owner.GetComponent<ISaveHandler>().ImportSaveJSON(result.SaveDataJSON);
            }
            Finish();
        }

        private void OnStatusFailed(SubscriptionError error)
        {
            Finish();
        }
    }
}
