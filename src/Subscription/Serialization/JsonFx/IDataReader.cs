using System;
using System.IO;

namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Defines the interface for a data deserialization adapter.
	/// </summary>
	public interface IDataReader
	{
		string ContentType { get; }

		/// <summary>
		/// Reads the input text into an object of the requested type.
		/// </summary>
		object Deserialize(TextReader input, Type resultType);
	}
}
