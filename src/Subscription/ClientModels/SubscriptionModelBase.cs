using Subscription.Serialization.JsonFx;

namespace Subscription.ClientModels
{
    /// <summary>
    /// Base of every result. Handle parses the server's answer; results with more to read
    /// override it.
    /// </summary>
    public class SubscriptionModelBase
    {
        public ResponseModelBase response;

        public virtual void Handle(string responseStr)
        {
            response = JsonReader.Deserialize<ResponseModelBase>(responseStr);
        }
    }
}
