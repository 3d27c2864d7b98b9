using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// API methods.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public interface IDataTypesApi
	{
		Task<ServiceResult<GetDataTypeResponseDto>> GetDataTypeAsync(GetDataTypeRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<GetDataTypeBatchResponseDto>> GetDataTypeBatchAsync(GetDataTypeBatchRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<GetReferenceResponseDto>> GetReferenceAsync(GetReferenceRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<GetReferenceBatchResponseDto>> GetReferenceBatchAsync(GetReferenceBatchRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<CompareReferencesResponseDto>> CompareReferencesAsync(CompareReferencesRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<ConvertReferencesResponseDto>> ConvertReferencesAsync(ConvertReferencesRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<ParseReferencesResponseDto>> ParseReferencesAsync(ParseReferencesRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<TransformReferencesResponseDto>> TransformReferencesAsync(TransformReferencesRequestDto request, CancellationToken cancellationToken);

		Task<ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(GetNearbyBibleReferencesRequestDto request, CancellationToken cancellationToken);
	}
}
