namespace Subscription
{
    /// <summary>
    /// Which build this is: the store build or the ZALVAREX one, which shows the real-world prizes.
    /// </summary>
    public enum SubscriptionAPKType
    {
        GOOGLE,
        ZALVAREX,
    }
}
