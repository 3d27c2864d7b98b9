// Stands in for Libronix.Utility.Json.Web.JsonWebServiceClientSettings (outside utility library).
using Libronix.Utility.Net;

namespace Libronix.Utility.Json.Web
{
	public class JsonWebServiceClientSettings
	{
		/// <summary>
		/// What every request of the client carries (user agent, authorization, headers, timeout).
		/// </summary>
		public WebServiceRequestSettings RequestSettings { get; set; }
	}
}
