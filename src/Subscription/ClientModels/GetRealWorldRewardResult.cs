using Subscription.Serialization.JsonFx;

namespace Subscription.ClientModels
{
    public class GetRealWorldRewardResult : SubscriptionModelBase
    {
        public RealWorldRewardData data;

        /// <summary>
        /// The prize's Label and ImageUrl sit beside the status in the answer; with no Label no
        /// prize is offered and data is null.
        /// </summary>
        public override void Handle(string responseStr)
        {
            base.Handle(responseStr);
            data = JsonReader.Deserialize<RealWorldRewardData>(responseStr);
            if (data != null && string.IsNullOrEmpty(data.Label))
            {
                data = null;
            }
        }
    }
}
