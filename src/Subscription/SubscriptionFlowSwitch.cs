/*
 * Decides at start which of two flow roots to activate. The offline flow is used unless
 * subscriptions are enabled and the account location is Philippines, in which case the
 * subscription flow is used. The check runs on Awake or OnSpawned, depending on the flags. The
 * public methods let other code enable either flow directly.
 */
using UnityEngine;

namespace Subscription
{
    public class SubscriptionFlowSwitch : MonoBehaviour
    {
        [SerializeField]
        private Transform offlineFlow;
        [SerializeField]
        private Transform subscriptionFlow;
        [SerializeField]
        private bool isStartOnAwake;
        [SerializeField]
        private bool isStartOnSpawned;

        void Awake()
        {
            if (isStartOnAwake)
            {
                SwitchGates();
            }
        }

        void OnSpawned()
        {
            if (isStartOnSpawned)
            {
                SwitchGates();
            }
        }

        void OnDespawned()
        {

        }
        public void EnableOfflineFlow()
        {
            if (offlineFlow != null)
            {
                offlineFlow.gameObject.SetActive(true);
            }
        }

        public void EnableSubscriptionFlow()
        {
            subscriptionFlow.gameObject.SetActive(true);
        }

        /// <summary>
        /// This only activates a flow and never deactivates the other. For example, enabled with
        /// location Japan activates offlineFlow if it is assigned, while enabled with Philippines
        /// activates subscriptionFlow, which must then be assigned.
        /// </summary>
        protected void SwitchGates()
        {
            if (!SubscriptionSettings.Instance.IsEnabled)
            {
                if (offlineFlow != null)
                {
                    offlineFlow.gameObject.SetActive(true); 
                }
            }
            else
            {
                if(!SubscriptionAccount.Location.Equals("Philippines"))
                {
                    if (offlineFlow != null)
                    {
                        offlineFlow.gameObject.SetActive(true);
                    }
                } else {
                    subscriptionFlow.gameObject.SetActive(true);
                }
            }
        }
    }
}
