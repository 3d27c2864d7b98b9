/*
 * Maps five callback names to ICoursesCallbacksApi methods, handing XamarinApiUtility the method,
 * the raw request JSON and a token from this instance's CancellationTokenSource. m_api.Value is
 * read only inside a matched case, so an unknown name throws without creating the API. Disposing
 * cancels the shared source once, ending the token for all calls dispatched earlier.
 */
using Torbevex.CoursesCallbacksApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class CoursesCallbacksApiCaller : IXamarinApiCaller
	{
		public CoursesCallbacksApiCaller(Lazy<ICoursesCallbacksApi> api)
		{
			m_api = api;
		}

		/// <summary>
		/// Name returns the static ApiName, so every instance reports the same name.
		/// </summary>
		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			switch (name)
			{
			case "syncClientStatusChanged":
				return XamarinApiUtility.ExecuteMethodAsync<SyncClientStatusChangedRequestDto, SyncClientStatusChangedResponseDto>(m_api.Value.SyncClientStatusChangedAsync, requestJson, cancellationToken);
			case "overviewPlanInfosChanged":
				return XamarinApiUtility.ExecuteMethodAsync<OverviewPlanInfosChangedRequestDto, OverviewPlanInfosChangedResponseDto>(m_api.Value.OverviewPlanInfosChangedAsync, requestJson, cancellationToken);
			case "noteAnchorsUpgraded":
				return XamarinApiUtility.ExecuteMethodAsync<NoteAnchorsUpgradedRequestDto, NoteAnchorsUpgradedResponseDto>(m_api.Value.NoteAnchorsUpgradedAsync, requestJson, cancellationToken);
			case "getPathForResource":
				return XamarinApiUtility.ExecuteMethodAsync<GetPathForResourceRequestDto, GetPathForResourceResponseDto>(m_api.Value.GetPathForResourceAsync, requestJson, cancellationToken);
			case "unauthorized":
				return XamarinApiUtility.ExecuteMethodAsync<UnauthorizedRequestDto, UnauthorizedResponseDto>(m_api.Value.UnauthorizedAsync, requestJson, cancellationToken);
			}

			// Matching is exact: "getPathForResource" reaches GetPathForResourceAsync, while
			// "getpathforresource" lands here and the message reads "Missing CoursesCallbacksApi
			// method: getpathforresource".
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "CoursesCallbacksApi";

		private readonly Lazy<ICoursesCallbacksApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
