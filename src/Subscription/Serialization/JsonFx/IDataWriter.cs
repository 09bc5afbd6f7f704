using System.IO;
using System.Text;

namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Defines the interface for a data serialization adapter.
	/// </summary>
	public interface IDataWriter
	{
		/// <summary>
		/// Extension and content type are what a provider can match writers on.
		/// </summary>
		string FileExtension { get; }

		string ContentType { get; }

		Encoding ContentEncoding { get; }

		void Serialize(TextWriter output, object data);
	}
}
