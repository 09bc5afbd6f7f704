using Subscription.Serialization.JsonFx;

namespace Subscription.ClientModels
{
    public class GetBulletinResult : SubscriptionModelBase
    {
        public BulletinData data;

        /// <summary>
        /// The bulletin's ImageUrl and Hyperlink sit beside the status in the answer; with no
        /// ImageUrl there is no bulletin and data is null.
        /// </summary>
        public override void Handle(string responseStr)
        {
            base.Handle(responseStr);
            data = JsonReader.Deserialize<BulletinData>(responseStr);
            if (data != null && string.IsNullOrEmpty(data.ImageUrl))
            {
                data = null;
            }
        }
    }
}
