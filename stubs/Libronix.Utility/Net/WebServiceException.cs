// Stands in for Libronix.Utility.Net.WebServiceException (outside utility library): a web service call that failed.
using System;
using System.Net;
using Libronix.Utility.Logging;

namespace Libronix.Utility.Net
{
	/// <summary>
	/// A request that could not be sent or got an answer its response type has no place for.
	/// </summary>
	public class WebServiceException : Exception
	{
		public WebServiceException(string message, HttpStatusCode? statusCode = null, string responseText = null, Exception innerException = null)
			: base(message, innerException)
		{
			StatusCode = statusCode;
			ResponseText = responseText;
		}

		/// <summary>
		/// The HTTP status of the answer; null when there was no answer.
		/// </summary>
		public HttpStatusCode? StatusCode { get; }

		public string ResponseText { get; }

		/// <summary>
		/// Logs this exception with the message at Error level.
		/// </summary>
		public void LogException(string message) => s_logger.Error(this, message);

		static readonly Logger s_logger = LogManager.GetLogger("WebServiceException");
	}
}
