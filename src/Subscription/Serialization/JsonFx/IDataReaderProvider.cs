namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Defines an interface for providing data deserialization adapters.
	/// </summary>
	public interface IDataReaderProvider
	{
		/// <summary>
		/// Gets a json reader to handle the content type.
		/// </summary>
		IDataReader Find(string contentTypeHeader);
	}
}
