/*
 * Exposes a single name, "delay", forwarded to IDeveloperApi.DelayAsync through XamarinApiUtility
 * with the request JSON and a token from this instance's source; Dispose cancels that token, so a
 * delay still running at that point has its token cancelled.
 */
using Torbevex.DeveloperApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class DeveloperApiCaller : IXamarinApiCaller
	{
		public DeveloperApiCaller(Lazy<IDeveloperApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			switch (name)
			{
			case "delay":
				return XamarinApiUtility.ExecuteMethodAsync<DelayRequestDto, DelayResponseDto>(m_api.Value.DelayAsync, requestJson, cancellationToken);
			}

			// Every name other than "delay" throws here before the Lazy API is created.
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "DeveloperApi";

		private readonly Lazy<IDeveloperApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
