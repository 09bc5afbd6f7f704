/*
 * Callback contract that receives the loaded list of winners as WinnerData entries.
 */
using System.Collections.Generic;
using Subscription.ClientModels;

namespace Subscription.Tools
{
    internal interface IWinnersHandler
    {
        void OnLoadedWinners(List<WinnerData> winners);
    }
}
