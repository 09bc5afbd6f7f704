using UnityEngine;

namespace Subscription
{
    /// <summary>
    /// The player's subscription account. Everything but Location is kept in PlayerPrefs, so it
    /// survives a restart; Location comes from the location check of each session.
    /// </summary>
    public static class SubscriptionAccount
    {
        public static string Location = string.Empty;

        public static string cachedMobileNumber
        {
            get { return PlayerPrefs.GetString("Subscription.MobileNumber", string.Empty); }
            set { PlayerPrefs.SetString("Subscription.MobileNumber", value); }
        }

        public static bool IsRegistered
        {
            get { return GetBool("Subscription.IsRegistered"); }
            set { SetBool("Subscription.IsRegistered", value); }
        }

        public static string FacebookId
        {
            get { return PlayerPrefs.GetString("Subscription.FacebookId", string.Empty); }
            set { PlayerPrefs.SetString("Subscription.FacebookId", value); }
        }

        /// <summary>
        /// The last bulletin seen, as JSON; empty before the first one.
        /// </summary>
        public static string BulletinJSON
        {
            get { return PlayerPrefs.GetString("Subscription.BulletinJSON", string.Empty); }
            set { PlayerPrefs.SetString("Subscription.BulletinJSON", value); }
        }

        public static bool IsFreshBulletin
        {
            get { return GetBool("Subscription.IsFreshBulletin"); }
            set { SetBool("Subscription.IsFreshBulletin", value); }
        }

        public static bool IsShowRateUs
        {
            get { return GetBool("Subscription.IsShowRateUs"); }
            set { SetBool("Subscription.IsShowRateUs", value); }
        }

        private static bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        private static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
