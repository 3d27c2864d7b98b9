using Torbevex.NotesApi.v1;
using System;
using System.Threading;

namespace Shared.Api.Resources
{
	/// <summary>
	/// Holds only the name and disposal. It defines no method dispatch of its own.
	/// </summary>
	public sealed class NotesApiCaller : IXamarinApiCaller
	{
		public NotesApiCaller(Lazy<INotesApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public void Dispose()
		{
			// This source is cancelled but never handed to any call.
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "NotesApi";

		private readonly Lazy<INotesApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
