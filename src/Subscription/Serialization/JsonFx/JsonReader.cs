namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Reads JSON into objects; the parsing is handed to Newtonsoft.Json. Members missing from the
	/// JSON keep their defaults and unknown JSON names are skipped; bad JSON throws.
	/// </summary>
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value, JsonContractResolver.Settings);
		}
	}
}
