using System;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.DataTypesApi.v1.Http
{
	/// <summary>
	/// HTTP client for the service.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class HttpClientDataTypesApi : HttpClientService, IDataTypesApi
	{
		/// <summary>
		/// Creates the HTTP client.
		/// </summary>
		public HttpClientDataTypesApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://datatypesapi.torbevex.com/v1"))
		{
		}

		public Task<ServiceResult<GetDataTypeResponseDto>> GetDataTypeAsync(GetDataTypeRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<GetDataTypeRequestDto, GetDataTypeResponseDto>(DataTypesApiHttpMapping.GetDataTypeMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<GetDataTypeBatchResponseDto>> GetDataTypeBatchAsync(GetDataTypeBatchRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<GetDataTypeBatchRequestDto, GetDataTypeBatchResponseDto>(DataTypesApiHttpMapping.GetDataTypeBatchMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<GetReferenceResponseDto>> GetReferenceAsync(GetReferenceRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<GetReferenceRequestDto, GetReferenceResponseDto>(DataTypesApiHttpMapping.GetReferenceMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<GetReferenceBatchResponseDto>> GetReferenceBatchAsync(GetReferenceBatchRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<GetReferenceBatchRequestDto, GetReferenceBatchResponseDto>(DataTypesApiHttpMapping.GetReferenceBatchMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<CompareReferencesResponseDto>> CompareReferencesAsync(CompareReferencesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<CompareReferencesRequestDto, CompareReferencesResponseDto>(DataTypesApiHttpMapping.CompareReferencesMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<ConvertReferencesResponseDto>> ConvertReferencesAsync(ConvertReferencesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<ConvertReferencesRequestDto, ConvertReferencesResponseDto>(DataTypesApiHttpMapping.ConvertReferencesMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<ParseReferencesResponseDto>> ParseReferencesAsync(ParseReferencesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<ParseReferencesRequestDto, ParseReferencesResponseDto>(DataTypesApiHttpMapping.ParseReferencesMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<TransformReferencesResponseDto>> TransformReferencesAsync(TransformReferencesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<TransformReferencesRequestDto, TransformReferencesResponseDto>(DataTypesApiHttpMapping.TransformReferencesMapping, request: request, cancellationToken: cancellationToken);

		public Task<ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(GetNearbyBibleReferencesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync<GetNearbyBibleReferencesRequestDto, GetNearbyBibleReferencesResponseDto>(DataTypesApiHttpMapping.GetNearbyBibleReferencesMapping, request: request, cancellationToken: cancellationToken);
	}
}
