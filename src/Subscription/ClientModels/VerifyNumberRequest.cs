/*
 * Builds the request that submits a received verification code. Create tags it as VERIFY_NUMBER,
 * and the code is serialized under the JSON name "code" through a public property backed by a
 * private field, passing null through unchanged.
 */
using Subscription.Serialization.JsonFx;

namespace Subscription.ClientModels
{
    public class VerifyNumberRequest : RequestModelBase
    {
        [JsonIgnore]
        private string verificationCode;

        [JsonName("code")]
        public string VerificationCode
        {
            get
            {
                return verificationCode;
            }

            set
            {
                verificationCode = value;
            }
        }

        public static VerifyNumberRequest Create(string verificationCode)
        {
            return new VerifyNumberRequest
                   {
                       TransactionType = TransactionTypeCode.VERIFY_NUMBER,
                       VerificationCode = verificationCode
                   };
        }
    }
}
