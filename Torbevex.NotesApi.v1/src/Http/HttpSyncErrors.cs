using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Net;

namespace Torbevex.NotesApi.v1.Http
{
	[GeneratedCode("fsdgencsharp", "")]
	public static class HttpSyncErrors
	{
		public static HttpStatusCode? TryGetHttpStatusCode(string errorCode)
		{
			if (s_errorToStatus.TryGetValue(errorCode ?? "", out var httpStatusCode))
				return (HttpStatusCode) httpStatusCode;

			return null;
		}

		public static string TryGetErrorCode(HttpStatusCode statusCode)
		{
			switch (statusCode)
			{
			case HttpStatusCode.BadRequest:
				return "wrongServerId";
			}

			return null;
		}

		private static readonly IReadOnlyDictionary<string, int> s_errorToStatus = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
		{
			{ "wrongServerId", 400 },
			{ "invalidItem", 400 },
		};
	}
}
