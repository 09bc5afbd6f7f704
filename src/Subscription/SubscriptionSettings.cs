namespace Subscription
{
    /// <summary>
    /// Build-wide subscription settings. BaseUrl is where SubscriptionClientAPI sends its requests;
    /// it has no default, so the host (or a test) sets it before any call.
    /// </summary>
    public class SubscriptionSettings
    {
        public static readonly SubscriptionSettings Instance = new SubscriptionSettings();

        public SubscriptionAPKType APK = SubscriptionAPKType.GOOGLE;
        public bool IsEnabled = true;
        public string BaseUrl;
    }
}
