/*
 * Callback contract that receives bulletin data once a bulletin has loaded.
 */
using Subscription.ClientModels;

namespace Subscription.Tools
{
    internal interface IBulletinHandler
    {
        void OnBulletinLoaded(BulletinData bulletin);
    }
}
