/*
 * Handles only "resolveCallback": it deserializes the request into a CallbackResponseDto, hands
 * its token value and result to ResolveCallbackAsync, and returns an empty string.
 */
using Facility.Core;
using System;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class CoursesCallbacksResolutionCaller : IXamarinApiCaller
	{
		public CoursesCallbacksResolutionCaller(Lazy<CoursesCallbacksApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		/// <summary>
		/// Because this method is async, an unknown name surfaces as a faulted task instead of a
		/// synchronous throw.
		/// </summary>
		public async Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			switch (name)
			{
			case "resolveCallback":
				var callback = ServiceJsonUtility.FromJson<Torbevex.CoursesCallbacksApi.v1.CallbackResponseDto>(requestJson);
				await m_api.Value.ResolveCallbackAsync(callback.Token.Value, callback.Result);
				break;

			default:
				throw new InvalidOperationException("Missing CoursesCallbacksApi method: " + name);
			}

			return "";
		}

		/// <summary>
		/// Holds no token source, so there is nothing to cancel or release.
		/// </summary>
		public void Dispose()
		{
		}

		public static string ApiName = "CoursesCallbacksResolution";

		private readonly Lazy<CoursesCallbacksApi> m_api;
	}
}
