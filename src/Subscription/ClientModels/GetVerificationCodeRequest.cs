/*
 * Builds the request for a verification code. Create tags it as GET_VERIFICATION_CODE and, when a
 * number is given, caches it on SubscriptionAccount. The resend flag is serialized as "resend"
 * through a mirror property whose setter discards values.
 */
using Subscription.Serialization.JsonFx;

namespace Subscription.ClientModels
{
    public class GetVerificationCodeRequest : RequestModelBase
    {
        [JsonIgnore]
        public bool IsResendCode { get; set; }

        [JsonName("resend")]
        public bool IsResendCodeSerial
        {
            get
            {
                return IsResendCode;
            }

            set { }
        }

        public static GetVerificationCodeRequest Create(bool isResend, string mobileNumber = null)
        {
            // A null number keeps whatever number was cached earlier.
            if(mobileNumber != null)
            {
                SubscriptionAccount.cachedMobileNumber = mobileNumber;
            }
            return new GetVerificationCodeRequest
                   {
                       TransactionType = TransactionTypeCode.GET_VERIFICATION_CODE,
                       IsResendCode = isResend
                   };
        }
    }
}
