/*
 * Result of Subscribe; its Handle fills only the base response.
 */
namespace Subscription.ClientModels
{
    public class SubscribeResult : SubscriptionModelBase
    {
    }
}
