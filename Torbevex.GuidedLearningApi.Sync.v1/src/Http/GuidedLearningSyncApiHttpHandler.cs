using System;
using System.CodeDom.Compiler;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;

// ReSharper disable ArrangeAccessorOwnerBody
namespace Torbevex.GuidedLearningApi.Sync.v1.Http
{
	/// <summary>
	/// Supports handling HTTP requests for the service.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningSyncApiHttpHandler : ServiceHttpHandler
	{
		/// <summary>
		/// Creates an instance of GuidedLearningSyncApiHttpHandler.
		/// </summary>
		public GuidedLearningSyncApiHttpHandler(IGuidedLearningSyncApi service, ServiceHttpHandlerSettings settings)
			: base(settings)
		{
			if (service == null)
				throw new ArgumentNullException(nameof(service));
			m_service = service;
		}

		/// <summary>
		/// Handles the HTTP request.
		/// </summary>
		public override async Task<HttpResponseMessage> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return await AdaptTask(TryHandleGetServerIdAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleCreateDocumentAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleGetSyncItemAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleSyncDownAsync(httpRequest, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleSyncUpAsync(httpRequest, cancellationToken)).ConfigureAwait(true);
		}

		/// <summary>
		/// Handles the HTTP request, if its method and path match.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetServerIdAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.GetServerIdMapping, httpRequest, m_service.GetServerIdAsync, cancellationToken);
		}

		/// <summary>
		/// Handles the HTTP request, if its method and path match.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleCreateDocumentAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.CreateDocumentMapping, httpRequest, m_service.CreateDocumentAsync, cancellationToken);
		}

		/// <summary>
		/// Handles the HTTP request, if its method and path match.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleSyncUpAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.SyncUpMapping, httpRequest, m_service.SyncUpAsync, cancellationToken);
		}

		/// <summary>
		/// Handles the HTTP request, if its method and path match.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleSyncDownAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.SyncDownMapping, httpRequest, m_service.SyncDownAsync, cancellationToken);
		}

		/// <summary>
		/// Handles the HTTP request, if its method and path match.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetSyncItemAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.GetSyncItemMapping, httpRequest, m_service.GetSyncItemAsync, cancellationToken);
		}

		/// <summary>
		/// Tries to get status code from error code.
		/// </summary>
		protected override HttpStatusCode? TryGetCustomHttpStatusCode(string errorCode)
		{
			return HttpSyncErrors.TryGetHttpStatusCode(errorCode);
		}

		private readonly IGuidedLearningSyncApi m_service;
	}
}
