using Torbevex.DataTypesApi.v1;
using System;
using System.Threading;

namespace Shared.Api.Resources
{
	/// <summary>
	/// Registers the name only. With no ExecuteMethodAsync here, this class dispatches no method
	/// names itself.
	/// </summary>
	public sealed class DataTypesApiCaller : IXamarinApiCaller
	{
		public DataTypesApiCaller(Lazy<IDataTypesApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public void Dispose()
		{
			// Cancel runs before Dispose, because cancelling an already disposed source throws.
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "DataTypesApi";

		private readonly Lazy<IDataTypesApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
