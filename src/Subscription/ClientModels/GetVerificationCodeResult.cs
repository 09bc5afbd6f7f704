/*
 * Result of GetVerificationCode; only the base response is parsed.
 */
namespace Subscription.ClientModels
{
    public class GetVerificationCodeResult : SubscriptionModelBase
    {
    }
}
