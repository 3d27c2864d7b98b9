// Stands in for Facility.Core.Http's HttpServiceErrors (outside library): the HTTP status codes of the standard errors, both ways.
using System.Collections.Generic;
using System.Net;

namespace Facility.Core.Http
{
	/// <summary>
	/// Maps the standard error codes to HTTP status codes and back.
	/// </summary>
	public static class HttpServiceErrors
	{
		public static HttpStatusCode? TryGetHttpStatusCode(string errorCode) =>
			errorCode != null && s_errorToStatus.TryGetValue(errorCode, out var statusCode) ? statusCode : default(HttpStatusCode?);

		public static string TryGetErrorCode(HttpStatusCode statusCode)
		{
			foreach (var pair in s_errorToStatus)
			{
				if (pair.Value == statusCode)
					return pair.Key;
			}
			return null;
		}

		/// <summary>
		/// The error for an HTTP status code that came without a readable error body.
		/// </summary>
		public static ServiceErrorDto CreateErrorForStatusCode(HttpStatusCode statusCode, string reasonPhrase = null)
		{
			var code = TryGetErrorCode(statusCode) ?? ((int) statusCode >= 500 ? ServiceErrors.InternalError : ServiceErrors.InvalidResponse);
			return new ServiceErrorDto(code, $"HTTP {(int) statusCode}{(string.IsNullOrEmpty(reasonPhrase) ? "" : " " + reasonPhrase)}");
		}

		private static readonly IReadOnlyDictionary<string, HttpStatusCode> s_errorToStatus = new Dictionary<string, HttpStatusCode>
		{
			{ ServiceErrors.InvalidRequest, HttpStatusCode.BadRequest },
			{ ServiceErrors.NotAuthenticated, HttpStatusCode.Unauthorized },
			{ ServiceErrors.NotAuthorized, HttpStatusCode.Forbidden },
			{ ServiceErrors.NotFound, HttpStatusCode.NotFound },
			{ ServiceErrors.Conflict, HttpStatusCode.Conflict },
			{ ServiceErrors.RequestTooLarge, HttpStatusCode.RequestEntityTooLarge },
			{ ServiceErrors.TooManyRequests, (HttpStatusCode) 429 },
			{ ServiceErrors.InternalError, HttpStatusCode.InternalServerError },
			{ ServiceErrors.InvalidResponse, HttpStatusCode.BadGateway },
			{ ServiceErrors.ServiceUnavailable, HttpStatusCode.ServiceUnavailable },
			{ ServiceErrors.Timeout, HttpStatusCode.GatewayTimeout },
			{ ServiceErrors.NotModified, HttpStatusCode.NotModified },
		};
	}
}
