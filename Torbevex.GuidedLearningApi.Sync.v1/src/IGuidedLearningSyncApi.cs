using System.CodeDom.Compiler;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.GuidedLearningApi.Sync.v1
{
	/// <summary>
	/// The client API.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public interface IGuidedLearningSyncApi
	{
		/// <summary>
		/// Gets the server ID.
		/// </summary>
		Task<ServiceResult<GetServerIdResponseDto>> GetServerIdAsync(GetServerIdRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// Creates the document.
		/// </summary>
		Task<ServiceResult<CreateDocumentResponseDto>> CreateDocumentAsync(CreateDocumentRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// Uploads items to the server.
		/// </summary>
		Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// Downloads items from the server.
		/// </summary>
		Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken);

		/// <summary>
		/// Gets a sync item.
		/// </summary>
		Task<ServiceResult<GetSyncItemResponseDto>> GetSyncItemAsync(GetSyncItemRequestDto request, CancellationToken cancellationToken);
	}
}
