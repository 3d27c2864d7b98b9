// Stands in for Libronix.Utility.Net.WebServiceRequestSettings (outside utility library): what every request of a client carries.
using System;
using System.Net;

namespace Libronix.Utility.Net
{
	public sealed class WebServiceRequestSettings
	{
		public string UserAgent { get; set; }

		/// <summary>
		/// Creates the Authorization header for each request; when set, it wins over <see cref="AuthorizationHeader"/>.
		/// </summary>
		public Func<WebServiceRequestInfo, string> AuthorizationHeaderCreator { get; set; }

		public string AuthorizationHeader { get; set; }

		/// <summary>
		/// Sends request bodies without waiting for a "100 Continue" answer.
		/// </summary>
		public bool Disable100Continue { get; set; }

		/// <summary>
		/// Sends small packets at once (TCP_NODELAY).
		/// </summary>
		public bool DisableNagleAlgorithm { get; set; }

		/// <summary>
		/// How long a request may take; 100 seconds when not set.
		/// </summary>
		public TimeSpan? DefaultTimeout { get; set; }

		public WebHeaderCollection DefaultHeaders { get; set; }
	}
}
