namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Training method for overriding the serialization of specific class/struct.
	/// </summary>
	public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
