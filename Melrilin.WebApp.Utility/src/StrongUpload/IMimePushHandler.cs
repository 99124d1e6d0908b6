using System.Collections.Specialized;

namespace Melrilin.WebApp.Utility.StrongUpload
{
	/// <summary>
	/// Receives a MIME multipart body as it streams: BeginPart, any number of PartData calls, then
	/// EndPart.
	/// </summary>
	interface IMimePushHandler
	{
		// Begin new part
		void BeginPart( NameValueCollection headers );

		// Add data to current part
		void PartData( ref byte[] data );

		// End part
		void EndPart(bool isLast);
	}
}
