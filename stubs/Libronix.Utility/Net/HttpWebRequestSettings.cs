// Stands in for Libronix.Utility.Net.HttpWebRequestSettings (outside utility library): per-request settings of an HttpWebRequest.
using System;

namespace Libronix.Utility.Net
{
	public sealed class HttpWebRequestSettings
	{
		/// <summary>
		/// The HTTP method; GET when not set.
		/// </summary>
		public string Method { get; set; }

		/// <summary>
		/// How long the request may take; the HttpWebRequest default when not set.
		/// </summary>
		public TimeSpan? Timeout { get; set; }
	}
}
