/*
 * Contract for granting integer amounts of gold, gems, multipliers and boosts, one method each.
 */
namespace Subscription.Tools
{
    internal interface ICurrencyHandler
    {
        void AddGold(int amount);
        void AddGems(int amount);
        void AddMultiplierx15(int amount);
        void AddMultiplierx20(int amount);
        void AddBoost5Sec(int amount);
        void AddBoost8Sec(int amount);
    }
}
