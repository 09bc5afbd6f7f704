/*
 * Turns a raw status response string into typed fields. Handle deserializes it into the inherited
 * response object, then copies the promo message (re-serialized as JSON), daily reward, save flag
 * and Facebook id into properties and the shared SubscriptionAccount. SaveDataJSON reads through
 * that response, so it is only meaningful after Handle has run.
 */
using Subscription.Serialization.JsonFx;

namespace Subscription.ClientModels
{
    public class GetSubscriptionStatusResult : SubscriptionModelBase
    {
        public enum StatusCode
        {
            TRIAL_STARTED = 0,
            TRIAL_ONGOING = 1,
            NOT_SUBSCRIBED = 2,
            SUBSCRIBED = 3,
            INSUFFICIENT_LOAD = 4,
			/// <summary>
			/// Handle casts the parsed number directly, so any other integer becomes an unnamed
			/// StatusCode value.
			/// </summary>
			SUBSCRIBED_PROMO = 499
        }
        
        public StatusCode Status { get; set; }
        public int DailyReward { get; set; }
        public bool HasSaveData { get; set; }
		public bool IsFacebookLinked { get; set; }
        
        public string SaveDataJSON 
        { 
            get 
            { 
                return response.SaveDataJSON;
            } 
        }
        public string PromoMessageJSON { get; set; }
        
        public override void Handle (string responseStr)
        {
            response = JsonReader.Deserialize< ResponseModelBase > (responseStr);

            if(response.PromoMessage != null)
            {
                PromoMessageJSON = JsonWriter.Serialize(response.PromoMessage);
            }

            if(response.DailyReward != null)
                DailyReward = int.Parse(response.DailyReward);

            if(response.SaveStatus != null)
                HasSaveData = response.SaveStatus != "0";

            if(response.FacebookId != null)
                SubscriptionAccount.FacebookId = response.FacebookId;

            IsFacebookLinked = (response.FacebookId != null);

            try
            {
                // A missing or non-numeric status makes int.Parse throw; the catch leaves Status
                // unchanged, TRIAL_STARTED (0) on a fresh object.
                Status = (StatusCode) (int.Parse (response.ResponseStatus));
            }
            catch(System.Exception) 
            { 
            }
        }
    }
}
