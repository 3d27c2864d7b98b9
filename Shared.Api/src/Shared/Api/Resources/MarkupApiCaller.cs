/*
 * Serves one name, "generateNotesMarkup", forwarding the request JSON to
 * IMarkupApi.GenerateNotesMarkupAsync through XamarinApiUtility with a token from a per-instance
 * source. The API comes from a Lazy and is created only on that first call; Dispose cancels the
 * token and then releases the source.
 */
using Torbevex.MarkupApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class MarkupApiCaller : IXamarinApiCaller
	{
		public MarkupApiCaller(Lazy<IMarkupApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			switch (name)
			{
			case "generateNotesMarkup":
				return XamarinApiUtility.ExecuteMethodAsync<GenerateNotesMarkupRequestDto, GenerateNotesMarkupResponseDto>(m_api.Value.GenerateNotesMarkupAsync, requestJson, cancellationToken);
			}

			// Names are matched case-sensitively, so "GenerateNotesMarkup" also ends here.
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "MarkupApi";

		private readonly Lazy<IMarkupApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
