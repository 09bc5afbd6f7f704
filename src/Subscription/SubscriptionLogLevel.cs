/*
 * Each level is one bit, so All combines all four into 15.
 */
namespace Subscription
{
    public enum SubscriptionLogLevel
    {
        None = 0,
        Debug = 1,
        Info = 2,
        Warning = 4,
        Error = 8,
        All = Debug | Info | Warning | Error, 
    }
}
