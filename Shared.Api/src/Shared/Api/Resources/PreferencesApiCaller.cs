/*
 * Forwards the get and set resource toggle state calls by name to IPreferencesApi, via
 * XamarinApiUtility with the raw request JSON and a token from a per-instance
 * CancellationTokenSource. The API is created lazily on first matched use, and Dispose cancels the
 * shared token before releasing the source.
 */
using Torbevex.PreferencesApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class PreferencesApiCaller : IXamarinApiCaller
	{
		public PreferencesApiCaller(Lazy<IPreferencesApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			// "getResourceToggleStates" and "setResourceToggleStates" are the only accepted names;
			// any other, null included, skips the Lazy and throws.
			switch (name)
			{
			case "getResourceToggleStates":
				return XamarinApiUtility.ExecuteMethodAsync<GetResourceToggleStatesRequestDto, GetResourceToggleStatesResponseDto>(m_api.Value.GetResourceToggleStatesAsync, requestJson, cancellationToken);
			case "setResourceToggleStates":
				return XamarinApiUtility.ExecuteMethodAsync<SetResourceToggleStatesRequestDto, SetResourceToggleStatesResponseDto>(m_api.Value.SetResourceToggleStatesAsync, requestJson, cancellationToken);
			}

			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "PreferencesApi";

		private readonly Lazy<IPreferencesApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
