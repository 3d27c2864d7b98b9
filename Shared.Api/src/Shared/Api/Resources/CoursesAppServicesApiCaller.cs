/*
 * Dispatches startSync and updateNoteAnchors by name to ICoursesAppServicesApi via
 * XamarinApiUtility, each with its own request and response type pair. A Lazy defers creating the
 * API until the first matched call, and one CancellationTokenSource per instance supplies the
 * token every call receives.
 */
using Torbevex.CoursesAppServicesApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class CoursesAppServicesApiCaller : IXamarinApiCaller
	{
		public CoursesAppServicesApiCaller(Lazy<ICoursesAppServicesApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			switch (name)
			{
			case "startSync":
				return XamarinApiUtility.ExecuteMethodAsync<StartSyncRequestDto, StartSyncResponseDto>(m_api.Value.StartSyncAsync, requestJson, cancellationToken);
			case "updateNoteAnchors":
				return XamarinApiUtility.ExecuteMethodAsync<UpdateNoteAnchorsRequestDto, UpdateNoteAnchorsResponseDto>(m_api.Value.UpdateNoteAnchorsAsync, requestJson, cancellationToken);
			}

			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			// Cancel runs before Dispose so calls still holding the token see cancellation;
			// cancelling a source that is already disposed would throw.
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "CoursesAppServicesApi";

		private readonly Lazy<ICoursesAppServicesApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
