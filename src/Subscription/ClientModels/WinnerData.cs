namespace Subscription.ClientModels
{
    /// <summary>
    /// One entry of the winners list (IWinnersHandler); nothing reads its members yet.
    /// </summary>
    public class WinnerData
    {
    }
}
