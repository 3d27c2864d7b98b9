// Stands in for the request information given to authorization header creators in Libronix.Utility.Net (outside utility library).
using System;

namespace Libronix.Utility.Net
{
	/// <summary>
	/// The URI and HTTP method of a request about to be sent.
	/// </summary>
	public sealed class WebServiceRequestInfo
	{
		public WebServiceRequestInfo(Uri uri, string method)
		{
			Uri = uri;
			Method = method;
		}

		public Uri Uri { get; }

		public string Method { get; }
	}
}
