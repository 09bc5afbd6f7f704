namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Defines an interface for providing data serialization adapters.
	/// </summary>
	public interface IDataWriterProvider
	{
		IDataWriter DefaultDataWriter { get; }

		IDataWriter Find(string extension);

		/// <summary>
		/// Chooses a writer from the Accept and Content-Type header values.
		/// </summary>
		IDataWriter Find(string acceptHeader, string contentTypeHeader);
	}
}
