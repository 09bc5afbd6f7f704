/*
 * Lists three subscription flows, with default values 0, 1 and 2.
 */
namespace Subscription
{
    public enum SubscriptionFlowType
    {
        TRIAL_BASED, 
        LEVEL_BASED, 
        FORCED,
    }
}
