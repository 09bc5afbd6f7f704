/*
 * Shows an alert indicator while SubscriptionAccount reports a fresh bulletin. It checks again on
 * Awake, after each scene load while the component is enabled, and whenever Refresh is called.
 */
using Subscription;
using UnityEngine;

namespace Subscription.Tools
{
    public class BulletinAlertShow : MonoBehaviour
    {
        [SerializeField]
        private Transform alertIndicator;

        void Awake()
        {
            Refresh();
        }

        public void Refresh()
        {
            NGUITools.SetActive(
                alertIndicator.gameObject, 
                SubscriptionAccount.IsFreshBulletin);
        }

        private void OnEnable()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded +=
                new UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene,
                    UnityEngine.SceneManagement.LoadSceneMode>(OnLevelFinishedLoading);
        }

        private void OnDisable()
        {
            // Removing a newly created delegate works because delegates compare by target and
            // method. Without this, the handler would keep firing after the component is disabled.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -=
                new UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene,
                    UnityEngine.SceneManagement.LoadSceneMode>(OnLevelFinishedLoading);
        }

        private void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            Refresh();
        }
    }
}
