/*
 * Routes a method name and its JSON request to the matching ICoursesAppApi method through
 * XamarinApiUtility. The API sits behind a Lazy, so it is built only when a known name is first
 * dispatched, and each call gets the one cancellation token that Dispose cancels.
 */
using Torbevex.CoursesAppApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class CoursesAppApiCaller : IXamarinApiCaller
	{
		public CoursesAppApiCaller(Lazy<ICoursesAppApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			// Reading Token after Dispose throws ObjectDisposedException, so no call can start
			// once the caller is disposed.
			var cancellationToken = m_cancellationTokenSource.Token;
			switch (name)
			{
			case "initializeUser":
				return XamarinApiUtility.ExecuteMethodAsync<InitializeUserRequestDto, InitializeUserResponseDto>(m_api.Value.InitializeUserAsync, requestJson, cancellationToken);
			case "crashInManagedCode":
				return XamarinApiUtility.ExecuteMethodAsync<CrashInManagedCodeRequestDto, CrashInManagedCodeResponseDto>(m_api.Value.CrashInManagedCodeAsync, requestJson, cancellationToken);
			case "crashInNativeCode":
				return XamarinApiUtility.ExecuteMethodAsync<CrashInNativeCodeRequestDto, CrashInNativeCodeResponseDto>(m_api.Value.CrashInNativeCodeAsync, requestJson, cancellationToken);
			}

			// An unmatched name, such as "InitializeUser" with a capital I, or null, throws here
			// synchronously rather than as a faulted task.
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "CoursesAppApi";

		private readonly Lazy<ICoursesAppApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
