using Subscription.Serialization.JsonFx;

namespace Subscription.ClientModels
{
    /// <summary>
    /// Every request carries its transaction type, sent as the number under "transType".
    /// </summary>
    public class RequestModelBase
    {
        [JsonName("transType")]
        public TransactionTypeCode TransactionType { get; set; }
    }
}
