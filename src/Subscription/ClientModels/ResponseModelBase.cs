namespace Subscription.ClientModels
{
    /// <summary>
    /// The server's answer, as it comes; a member the answer leaves out stays null.
    /// </summary>
    public class ResponseModelBase
    {
        public string ResponseStatus { get; set; }
        public string DailyReward { get; set; }
        public string SaveStatus { get; set; }
        public string SaveDataJSON { get; set; }
        public string FacebookId { get; set; }
        public object PromoMessage { get; set; }
    }
}
