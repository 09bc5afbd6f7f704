namespace Subscription.ClientModels
{
    /// <summary>
    /// A real-world prize: its name and the picture to show.
    /// </summary>
    public class RealWorldRewardData
    {
        public string Label { get; set; }
        public string ImageUrl { get; set; }
    }
}
