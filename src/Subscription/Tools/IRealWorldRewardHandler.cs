/*
 * Callback that reports whether a real-world reward exists, along with its data.
 */
using Subscription.ClientModels;

namespace Subscription.Tools
{
    internal interface IRealWorldRewardHandler
    {
        void OnLoadedRealWorldReward(bool hasRealWorld, RealWorldRewardData data);
    }
}
