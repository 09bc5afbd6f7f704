namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Interface for training type system for serialization/deserialization.
	/// </summary>
	/// <remarks>
	/// Classes implementing this interface can be trained
	/// to override the serialization of its object graph.
	/// </remarks>
	public interface IJsonSerializable
	{
		/// <summary>
		/// Training method for overriding deserialization.
		/// </summary>
		void ReadJson(JsonReader reader);

		/// <summary>
		/// Training method for overriding serialization.
		/// </summary>
		void WriteJson(JsonWriter writer);
	}
}
