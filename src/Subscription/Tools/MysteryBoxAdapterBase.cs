/*
 * Runs one mystery box opening. A tap plays a random voice line, sends TAPPED to the PlayMaker
 * FSM, starts the Opening animation and raises OnTapped. Later the caller reports through
 * OnLoadedRealWorldReward whether a real-world prize was won; if not, a weighted in-game reward is
 * picked from config. Each Show method passes an id, a message and an optional texture to
 * MysteryBoxReward, then OnShown plays Open and raises OnOpened. The picked reward stays in
 * inGameReward until OnInGameReward grants it through an ICurrencyHandler on the same GameObject,
 * and spawning from the pool clears it.
 */
using DarkTonic.MasterAudio;
using PathologicalGames;
using Subscription;
using Subscription.ClientModels;
using System.Collections;
using UnityEngine;

namespace Subscription.Tools
{
    public class MysteryBoxAdapterBase : MonoBehaviour, IRealWorldRewardHandler
    {
        public UnityEngine.Events.UnityEvent OnTapped;
        public UnityEngine.Events.UnityEvent OnOpened;

        [SerializeField]
        private PlayMakerFSM fsm;
        [SerializeField]
        private UIButton tapButton;
        [SerializeField]
        private Transform boxAnimationRoot;

        [SerializeField]
		private InGameRewardConfig config;

        [SerializeField]
        private MysteryBoxReward rewarder;

        /// <summary>
        /// Set by the in-game branch and read by OnInGameReward; null means there is nothing to
        /// grant.
        /// </summary>
        protected InGameRewardEntryData inGameReward;

        /// <summary>
        /// Keeps the gold amount chosen for display, so the amount granted later matches it.
        /// </summary>
        private int randomGoldAmnt;


        private void Awake()
        {
            EventDelegate tapButtonDelegate = new EventDelegate(delegate ()
            {
                OnTapButtonClicked();
            });

            // Set replaces any delegates already on the button's onClick, so only this handler
            // runs on a click.
            EventDelegate.Set(tapButton.onClick, tapButtonDelegate);
        }

        private void OnSpawned()
        {
            Reset();
        }

        private void Reset()
        {
            // Shows the tap button again for a reused box and drops the previous reward, so
            // nothing is granted until a new one is picked.
            NGUITools.SetActive(tapButton.gameObject, true);
            inGameReward = null;
        }

        private void OnTapButtonClicked()
        {
            Debug.Log("OnTap");

			if (AnalyticsClass.Instance != null)
				AnalyticsClass.Instance.SendView("Mystery Box Screen");

            // Integer Random.Range leaves out the upper bound, so num is 0 or 1, an even pick
            // between the two voice lines.
            var num = Random.Range(0, 2);

            if (num == 0)
                MasterAudio.PlaySound("vo_mysterybox_open");
            else
                MasterAudio.PlaySound("vo_mysterybox_open-2");

            fsm.Fsm.Event("TAPPED");		
			boxAnimationRoot.GetComponentInChildren<Animator>().SetTrigger("Opening");

            if (OnTapped != null)
            {
                OnTapped.Invoke();
            }
        }

        public void OnInGameReward()
        {
            // Gold uses the stored random amount, while the other ids add a single item whatever
            // the entry's amount. An id that matches none of these grants nothing.
            if (inGameReward == null) return;

            if (inGameReward.id.Equals("Gold"))
            {
                GetComponent<ICurrencyHandler>().AddGold(randomGoldAmnt);
            }
            else if (inGameReward.id.Equals("Boost5Sec"))
            {
                GetComponent<ICurrencyHandler>().AddBoost5Sec(1);
            }
            else if (inGameReward.id.Equals("Boost8Sec"))
            {
                GetComponent<ICurrencyHandler>().AddBoost8Sec(1);
            }
            else if (inGameReward.id.Equals("Multiplierx15"))
            {
                GetComponent<ICurrencyHandler>().AddMultiplierx15(1);
            }
            else if (inGameReward.id.Equals("Multiplierx20"))
            {
                GetComponent<ICurrencyHandler>().AddMultiplierx20(1);
            }
        }

        /// <summary>
        /// If hasRealWorld is false, an in-game prize is picked from config and shown. If it is
        /// true, a real-world prize is shown, and only the ZALVAREX APK loads an image for it.
        /// </summary>
        public virtual void OnLoadedRealWorldReward(bool hasRealWorld, RealWorldRewardData data)
        {
            if (!hasRealWorld)
            {
                inGameReward = config.GetReward();

                if (inGameReward.id.Equals("Gold"))
                {
                    // Integer range from 50 to 149 inclusive, stored so that OnInGameReward grants
                    // the amount shown.
                    randomGoldAmnt = Random.Range(50,150);
                    ShowGold(randomGoldAmnt);
                }
                else if (inGameReward.id.Equals("Boost5Sec"))
                {
                    // ShowBoost chooses its visual from the amount, not from the id.
                    ShowBoost(inGameReward.amount);
                    
                }
                else if(inGameReward.id.Equals("Boost8Sec"))
                {
                    ShowBoost(inGameReward.amount); 
                   
                }
                else if(inGameReward.id.Equals("Multiplierx15"))
                {
                    ShowMultiplier(inGameReward.amount);
                }
                else if(inGameReward.id.Equals("Multiplierx20"))
                {
                    ShowMultiplier(inGameReward.amount);
                }
				// Sent even when the id matches no branch, in which case nothing is shown and
				// OnShown is not reached.
				AnalyticsClass.Instance.SendEvent("Prize Statistics", "Prize Given", "In-game Prize", 1);
            }
            else
            {
                if (SubscriptionSettings.Instance.APK == SubscriptionAPKType.ZALVAREX)
                {
                    LoadRealWorldZalvarex(data);
                }
                else
                {
                    ShowRealWorldGeneric();
                }
            }
        }

        protected void OnShown()
        {
			boxAnimationRoot.GetComponentInChildren<Animator>().SetTrigger("Open");

			if (OnOpened != null)
            {
                OnOpened.Invoke();
            }
        }

        protected virtual void ShowBoost(int amount)
        {
            // Example: an amount of 5 shows the Boost5Sec visual with "5 sec. Boost", while any
            // other amount, such as 8, shows Boost8Sec.
            if(amount == 5)
            {
                rewarder.Reward("Boost5Sec",string.Format("You have won\n{0} sec. Boost",amount),null);
            }
            else{
                rewarder.Reward("Boost8Sec",string.Format("You have won\n{0} sec. Boost",amount),null);
            }

            OnShown();
        }

        protected virtual void ShowMultiplier(int amount)
        {
            // An amount of 1 is shown as x1.5. Any other amount is shown as the number itself with
            // the Multiplierx20 visual, so 2 reads x2.
            if(amount == 1)
            {
                float multiplier = 1.5f;
                rewarder.Reward("Multiplierx15",string.Format("You have won\nx{0} Multiplier",multiplier),null);
            }else{
                rewarder.Reward("Multiplierx20",string.Format("You have won\nx{0} Multiplier",amount),null);
            }

            OnShown();
        }

        protected virtual void ShowGold(int amount)
        {
           rewarder.Reward("Gold",string.Format("You have won\n{0} gold",amount),null);

           OnShown();
        }

        protected virtual void ShowRealWorldGeneric()
        {
            rewarder.Reward("Generic", "You have won a real world prize! Wait for text", null);
			// This also runs when a ZALVAREX image download fails, so that fallback is counted as
			// a real-world prize.
			AnalyticsClass.Instance.SendEvent("Prize Statistics", "Prize Given", "Real-world Prize", 1);

            OnShown();
        }

        protected virtual void LoadRealWorldZalvarex(RealWorldRewardData data)
        {
            StartCoroutine(CoZalvarexReward(data));
        }

        protected virtual void ShowRealWorldZalvarex(RealWorldRewardData data, Texture texture)
        {
            // The prize Label goes into the message and the downloaded texture onto the prize
            // image.
            rewarder.Reward("Zalvarex", string.Format("You have won\n{0}. Wait for text", data.Label), texture);

            OnShown();
        }

        /// <summary>
        /// Waits for the prize image. If the download fails, the generic prize is shown instead,
        /// so the box still opens.
        /// </summary>
        IEnumerator CoZalvarexReward(RealWorldRewardData data)
        {
            WWW www = new WWW(data.ImageUrl);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                ShowRealWorldZalvarex(data, www.texture);
            }
            else
            {
                ShowRealWorldGeneric();
            }
        }
    }
}
