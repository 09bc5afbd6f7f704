/*
 * Result of ClearData; only the base response is parsed into it.
 */
namespace Subscription.ClientModels
{
    public class ClearDataResult : SubscriptionModelBase
    {
    }
}
