namespace Subscription
{
    /// <summary>
    /// Error codes the server answers with; SubscriptionError compares them by name.
    /// </summary>
    public enum SubscriptionErrorCode
    {
        TELCO_NOT_SUPPORTED,
        INVALID_CREDENTIALS,
    }
}
