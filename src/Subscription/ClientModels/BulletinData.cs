/*
 * Picture address and link of one bulletin, as GetBulletinResult reads it.
 */
namespace Subscription.ClientModels
{
    public class BulletinData
    {
        public string ImageUrl { get; set; }
        public string Hyperlink { get; set; }
    }
}
