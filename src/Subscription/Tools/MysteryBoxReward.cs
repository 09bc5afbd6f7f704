/*
 * Presents a chosen reward in two timed steps. Reward may swap the prize image and raises OnAppear
 * at once. One coroutine then activates the animation root that matches the reward id after
 * showDelay seconds, while another writes the message and raises OnInfo after infoDelay seconds.
 */
using System.Collections;
using UnityEngine;

namespace Subscription.Tools
{
    public class MysteryBoxReward : MonoBehaviour
    {
        public UnityEngine.Events.UnityEvent OnAppear;
        public UnityEngine.Events.UnityEvent OnInfo;

        [SerializeField]
        private Transform goldAnimRoot;
        [SerializeField]
        private Transform boost5SecAnimRoot;
        [SerializeField]
        private Transform boost8SecAnimRoot;
        [SerializeField]
        private Transform multiplierx15Root;
        [SerializeField]
        private Transform multiplierx20Root;
        [SerializeField]
        private Transform genericAnimRoot;
        [SerializeField]
        private Transform zalvarexAnimRoot;
        [SerializeField]
        private UITexture zalvarexTexture;
        [SerializeField]
        private UILabel message;
        [SerializeField]
        private float showDelay;
        [SerializeField]
        private float infoDelay;

        void Awake()
        {
            
        }

        void OnEnable()
        {
           
        }

        /// <summary>
        /// Both coroutines start together and run on their own, so with showDelay 1 and infoDelay 2
        /// the animation appears one second before the text. Deactivating this GameObject before
        /// they finish stops both.
        /// </summary>
        public void Reward(string rewardId, string message, Texture texture)
        {
            // A null texture leaves the image already on zalvarexTexture in place.
            if (texture != null)
            {
                zalvarexTexture.mainTexture = texture;
            }

            if (OnAppear != null)
            {
                OnAppear.Invoke();
            }
            StartCoroutine(CoShow(rewardId));
            StartCoroutine(CoInfo(message));
        }

		IEnumerator CoShow(string rewardId)
		{
			yield return new WaitForSeconds(showDelay);
            // Ids are matched exactly, including case, and an unknown id activates nothing. Roots
            // are only ever activated here, never deactivated.
            if(rewardId.Equals("Gold"))
            {
                goldAnimRoot.gameObject.SetActive(true);
            } 
            else if(rewardId.Equals("Boost5Sec"))
            {
                boost5SecAnimRoot.gameObject.SetActive(true);
            }
            else if(rewardId.Equals("Boost8Sec"))
            {
                boost8SecAnimRoot.gameObject.SetActive(true);
            }
            else if(rewardId.Equals("Multiplierx15"))
            {
                multiplierx15Root.gameObject.SetActive(true);
            }
            else if(rewardId.Equals("Multiplierx20"))
            {
                multiplierx20Root.gameObject.SetActive(true);
            }
            else if (rewardId.Equals("Zalvarex"))
            {
                zalvarexAnimRoot.gameObject.SetActive(true);
            }
            else if(rewardId.Equals("Generic")){
                genericAnimRoot.gameObject.SetActive(true);
            }
		}

        IEnumerator CoInfo(string message)
        {
			yield return new WaitForSeconds(infoDelay);
			// "this" is needed because the message parameter hides the label field of the same
			// name.
			this.message.text = message;

            if (OnInfo != null)
            {
                OnInfo.Invoke();
            }
        }
    }
}
