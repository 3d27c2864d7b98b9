using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.GuidedLearningApi.Sync.v1.Http
{
	/// <summary>
	/// Provides HTTP mapping for sync errors.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public static class HttpSyncErrors
	{
		/// <summary>
		/// Gets the corresponding HTTP status code for a error code.
		/// </summary>
		public static HttpStatusCode? TryGetHttpStatusCode(string errorCode)
		{
			int statusCodeNumber;
			if (!s_errorToStatus.TryGetValue(errorCode, out statusCodeNumber))
				return null;
			return (HttpStatusCode) statusCodeNumber;
		}

		/// <summary>
		/// Gets the corresponding error code for a HTTP status code.
		/// </summary>
		public static string TryGetErrorCode(HttpStatusCode statusCode)
		{
			var statusCodeNumber = (int) statusCode;
			switch (statusCodeNumber)
			{
				case 400: return "wrongServerId";
			}
			return null;
		}

		static readonly IReadOnlyDictionary<string, int> s_errorToStatus = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
		{
			["wrongServerId"] = 400
		};
	}
}
