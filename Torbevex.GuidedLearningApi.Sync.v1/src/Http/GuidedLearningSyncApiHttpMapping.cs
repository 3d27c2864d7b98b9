using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.GuidedLearningApi.Sync.v1.Http
{
	/// <summary>
	/// Describes the HTTP mapping for the interface.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public static class GuidedLearningSyncApiHttpMapping
	{
		/// <summary>
		/// Gets the server ID.
		/// </summary>
		public static readonly HttpMethodMapping<GetServerIdRequestDto, GetServerIdResponseDto> GetServerIdMapping = new HttpMethodMapping<GetServerIdRequestDto, GetServerIdResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/sync",
			ResponseMappings =
			{
				new HttpResponseMapping<GetServerIdResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetServerIdResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// Creates the document.
		/// </summary>
		public static readonly HttpMethodMapping<CreateDocumentRequestDto, CreateDocumentResponseDto> CreateDocumentMapping = new HttpMethodMapping<CreateDocumentRequestDto, CreateDocumentResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/docs",
			GetUriParameters = request => new Dictionary<string, string> { { "serverId", request.ServerId }, { "clientId", request.ClientId } },
			SetUriParameters = (request, parameters) =>
			{
				string serverIdParameter;
				parameters.TryGetValue("serverId", out serverIdParameter);
				request.ServerId = serverIdParameter;
				string clientIdParameter;
				parameters.TryGetValue("clientId", out clientIdParameter);
				request.ClientId = clientIdParameter;
				return request;
			},
			RequestBodyType = typeof(CreateDocumentRequestDto),
			GetRequestBody = request => new CreateDocumentRequestDto
			{
				TemplateToken = request.TemplateToken,
				TemplateVersion = request.TemplateVersion,
				ExternalId = request.ExternalId,
			},
			CreateRequest = body => new CreateDocumentRequestDto
			{
				TemplateToken = ((CreateDocumentRequestDto) body).TemplateToken,
				TemplateVersion = ((CreateDocumentRequestDto) body).TemplateVersion,
				ExternalId = ((CreateDocumentRequestDto) body).ExternalId,
			},
			ResponseMappings =
			{
				new HttpResponseMapping<CreateDocumentResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(DocumentInfoDto),
					MatchesResponse = response => response.Existing != null,
					GetResponseBody = response => response.Existing,
					CreateResponse = body => new CreateDocumentResponseDto { Existing = (DocumentInfoDto) body },
				}.Build(),
				new HttpResponseMapping<CreateDocumentResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.Created,
					ResponseBodyType = typeof(DocumentInfoDto),
					MatchesResponse = response => response.Created != null,
					GetResponseBody = response => response.Created,
					CreateResponse = body => new CreateDocumentResponseDto { Created = (DocumentInfoDto) body },
				}.Build(),
			},
			GetResponseHeaders = response => new Dictionary<string, string> { { "Location", response.Location } },
			SetResponseHeaders = (response, headers) =>
			{
				string locationHeader;
				headers.TryGetValue("Location", out locationHeader);
				response.Location = locationHeader;
				return response;
			},
		}.Build();

		/// <summary>
		/// Uploads items to the server.
		/// </summary>
		public static readonly HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto> SyncUpMapping = new HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/up",
			GetUriParameters = request => new Dictionary<string, string> { { "serverId", request.ServerId }, { "clientId", request.ClientId } },
			SetUriParameters = (request, parameters) =>
			{
				string serverIdParameter;
				parameters.TryGetValue("serverId", out serverIdParameter);
				request.ServerId = serverIdParameter;
				string clientIdParameter;
				parameters.TryGetValue("clientId", out clientIdParameter);
				request.ClientId = clientIdParameter;
				return request;
			},
			RequestBodyType = typeof(SyncUpRequestDto),
			GetRequestBody = request => new SyncUpRequestDto
			{
				Items = request.Items,
			},
			CreateRequest = body => new SyncUpRequestDto
			{
				Items = ((SyncUpRequestDto) body).Items,
			},
			ResponseMappings =
			{
				new HttpResponseMapping<SyncUpResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.Accepted,
					ResponseBodyType = typeof(SyncUpResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// Downloads items from the server.
		/// </summary>
		public static readonly HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto> SyncDownMapping = new HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/sync/down",
			GetUriParameters = request => new Dictionary<string, string> { { "serverId", request.ServerId }, { "clientId", request.ClientId }, { "since", request.Since } },
			SetUriParameters = (request, parameters) =>
			{
				string serverIdParameter;
				parameters.TryGetValue("serverId", out serverIdParameter);
				request.ServerId = serverIdParameter;
				string clientIdParameter;
				parameters.TryGetValue("clientId", out clientIdParameter);
				request.ClientId = clientIdParameter;
				string sinceParameter;
				parameters.TryGetValue("since", out sinceParameter);
				request.Since = sinceParameter;
				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<SyncDownResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(SyncDownResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// Gets a sync item.
		/// </summary>
		public static readonly HttpMethodMapping<GetSyncItemRequestDto, GetSyncItemResponseDto> GetSyncItemMapping = new HttpMethodMapping<GetSyncItemRequestDto, GetSyncItemResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/sync/docs/{docId}/{kind}",
			ValidateRequest = request =>
			{
				if (string.IsNullOrEmpty(request.DocId))
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("docId"));
				if (string.IsNullOrEmpty(request.Kind))
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("kind"));
				return ServiceResult.Success();
			},
			GetUriParameters = request => new Dictionary<string, string> { { "docId", request.DocId }, { "kind", request.Kind } },
			SetUriParameters = (request, parameters) =>
			{
				string docIdParameter;
				parameters.TryGetValue("docId", out docIdParameter);
				request.DocId = docIdParameter;
				string kindParameter;
				parameters.TryGetValue("kind", out kindParameter);
				request.Kind = kindParameter;
				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<GetSyncItemResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetSyncItemResponseDto),
				}.Build(),
			},
		}.Build();
	}
}
