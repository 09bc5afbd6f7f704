/*
 * Numeric codes for each kind of subscription transaction the client can request.
 */
namespace Subscription.ClientModels
{
    public enum TransactionTypeCode
    {
        GET_REALWORLD_REWARD = 1, 
        SUBSCRIBE = 2, 
        GET_SUBSCRIPTION_STATUS = 3,
        GET_VERIFICATION_CODE = 4, 
        UNSUBSCRIBE = 5, 
        /// <summary>
        /// The numbering skips 6.
        /// </summary>
        VERIFY_NUMBER = 7,
        GET_WINNERS = 8, 
        LINK_FACEBOOK = 9,
        GET_BULLETIN = 10,
        CLEAR_NUMBER = 1995,
    }
}
