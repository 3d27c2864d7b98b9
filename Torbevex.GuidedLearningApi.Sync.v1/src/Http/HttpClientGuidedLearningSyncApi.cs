using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;

// ReSharper disable ArrangeAccessorOwnerBody
namespace Torbevex.GuidedLearningApi.Sync.v1.Http
{
	/// <summary>
	/// Implements an HTTP client for the service.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class HttpClientGuidedLearningSyncApi : HttpClientService, IGuidedLearningSyncApi
	{
		/// <summary>
		/// Creates an instance of HttpClientGuidedLearningSyncApi.
		/// </summary>
		public HttpClientGuidedLearningSyncApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://guidedlearningapi.example/v1"))
		{
		}

		/// <summary>
		/// Gets the server ID.
		/// </summary>
		public Task<ServiceResult<GetServerIdResponseDto>> GetServerIdAsync(GetServerIdRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.GetServerIdMapping, request, cancellationToken);
		}

		/// <summary>
		/// Creates the document.
		/// </summary>
		public Task<ServiceResult<CreateDocumentResponseDto>> CreateDocumentAsync(CreateDocumentRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.CreateDocumentMapping, request, cancellationToken);
		}

		/// <summary>
		/// Uploads items to the server.
		/// </summary>
		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.SyncUpMapping, request, cancellationToken);
		}

		/// <summary>
		/// Downloads items from the server.
		/// </summary>
		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.SyncDownMapping, request, cancellationToken);
		}

		/// <summary>
		/// Gets a sync item.
		/// </summary>
		public Task<ServiceResult<GetSyncItemResponseDto>> GetSyncItemAsync(GetSyncItemRequestDto request, CancellationToken cancellationToken)
		{
			return TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.GetSyncItemMapping, request, cancellationToken);
		}
	}
}
