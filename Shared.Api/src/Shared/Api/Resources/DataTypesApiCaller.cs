/*
 * Nine method names are served, each forwarded with the raw request JSON and a token from one
 * per-instance CancellationTokenSource to XamarinApiUtility. Because m_api is a Lazy, the
 * IDataTypesApi instance is created on the first matched call and reused for all later ones;
 * Dispose cancels the source so every call still holding the token sees cancellation, then
 * releases it.
 */
using Torbevex.DataTypesApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	/// <summary>
	/// Dispatches data type and reference calls to IDataTypesApi by name. Each name pairs with
	/// its request and response DTOs.
	/// </summary>
	public sealed class DataTypesApiCaller : IXamarinApiCaller
	{
		/// <summary>
		/// Only stores the Lazy; nothing is created or checked until a method is dispatched.
		/// </summary>
		public DataTypesApiCaller(Lazy<IDataTypesApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			// Taken once per call from the shared source; after Dispose this read throws
			// ObjectDisposedException, so no call can start on a disposed caller.
			var cancellationToken = m_cancellationTokenSource.Token;
			// Cases compare ordinally and case-sensitively, e.g. "getReferenceBatch" picks
			// GetReferenceBatchAsync and "getReference" picks GetReferenceAsync; each case returns
			// the utility's task directly, so this method adds no await.
			switch (name)
			{
			case "getDataType":
				return XamarinApiUtility.ExecuteMethodAsync<GetDataTypeRequestDto, GetDataTypeResponseDto>(m_api.Value.GetDataTypeAsync, requestJson, cancellationToken);
			case "getDataTypeBatch":
				return XamarinApiUtility.ExecuteMethodAsync<GetDataTypeBatchRequestDto, GetDataTypeBatchResponseDto>(m_api.Value.GetDataTypeBatchAsync, requestJson, cancellationToken);
			case "getReference":
				return XamarinApiUtility.ExecuteMethodAsync<GetReferenceRequestDto, GetReferenceResponseDto>(m_api.Value.GetReferenceAsync, requestJson, cancellationToken);
			case "getReferenceBatch":
				return XamarinApiUtility.ExecuteMethodAsync<GetReferenceBatchRequestDto, GetReferenceBatchResponseDto>(m_api.Value.GetReferenceBatchAsync, requestJson, cancellationToken);
			case "compareReferences":
				return XamarinApiUtility.ExecuteMethodAsync<CompareReferencesRequestDto, CompareReferencesResponseDto>(m_api.Value.CompareReferencesAsync, requestJson, cancellationToken);
			case "convertReferences":
				return XamarinApiUtility.ExecuteMethodAsync<ConvertReferencesRequestDto, ConvertReferencesResponseDto>(m_api.Value.ConvertReferencesAsync, requestJson, cancellationToken);
			case "parseReferences":
				return XamarinApiUtility.ExecuteMethodAsync<ParseReferencesRequestDto, ParseReferencesResponseDto>(m_api.Value.ParseReferencesAsync, requestJson, cancellationToken);
			case "transformReferences":
				return XamarinApiUtility.ExecuteMethodAsync<TransformReferencesRequestDto, TransformReferencesResponseDto>(m_api.Value.TransformReferencesAsync, requestJson, cancellationToken);
			case "getNearbyBibleReferences":
				return XamarinApiUtility.ExecuteMethodAsync<GetNearbyBibleReferencesRequestDto, GetNearbyBibleReferencesResponseDto>(m_api.Value.GetNearbyBibleReferencesAsync, requestJson, cancellationToken);
			}

			// Reached for any other name, including null, since a switch on a null string matches
			// no case; a null name adds nothing to the concatenated message.
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "DataTypesApi";

		private readonly Lazy<IDataTypesApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
