/*
 * Result of Unsubscribe; only the base response is read from the answer.
 */
namespace Subscription.ClientModels
{
    public class UnsubscribeResult : SubscriptionModelBase
    {
    }
}
