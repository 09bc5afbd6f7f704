namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Writes objects as compact JSON; the writing is handed to Newtonsoft.Json.
	/// </summary>
	public class JsonWriter
	{
		public static string Serialize(object data)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(data, JsonContractResolver.Settings);
		}
	}
}
