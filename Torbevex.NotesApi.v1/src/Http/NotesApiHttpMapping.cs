using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Net;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;
using Torbevex.NotesApi.v1;

#pragma warning disable CS1591
#pragma warning disable SA1507

namespace Torbevex.NotesApi.v1.Http
{
	[GeneratedCode("fsdgencsharp", "")]
	public static class NotesApiHttpMapping
	{
		public static readonly HttpMethodMapping<GetNotesRequestDto, GetNotesResponseDto> GetNotesMapping = new HttpMethodMapping<GetNotesRequestDto, GetNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/get",
			RequestBodyType = typeof(GetNotesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<GetNotesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetNotesResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<FindNotesRequestDto, FindNotesResponseDto> FindNotesMapping = new HttpMethodMapping<FindNotesRequestDto, FindNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/find",
			RequestBodyType = typeof(FindNotesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<FindNotesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(FindNotesResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<CreateNotesRequestDto, CreateNotesResponseDto> CreateNotesMapping = new HttpMethodMapping<CreateNotesRequestDto, CreateNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/create",
			RequestBodyType = typeof(CreateNotesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<CreateNotesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(CreateNotesResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<EditNotesRequestDto, EditNotesResponseDto> EditNotesMapping = new HttpMethodMapping<EditNotesRequestDto, EditNotesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/edit",
			RequestBodyType = typeof(EditNotesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<EditNotesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(EditNotesResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<GetNotebooksRequestDto, GetNotebooksResponseDto> GetNotebooksMapping = new HttpMethodMapping<GetNotebooksRequestDto, GetNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/get",
			RequestBodyType = typeof(GetNotebooksRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<GetNotebooksResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetNotebooksResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<FindNotebooksRequestDto, FindNotebooksResponseDto> FindNotebooksMapping = new HttpMethodMapping<FindNotebooksRequestDto, FindNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/find",
			RequestBodyType = typeof(FindNotebooksRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<FindNotebooksResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(FindNotebooksResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<CreateNotebooksRequestDto, CreateNotebooksResponseDto> CreateNotebooksMapping = new HttpMethodMapping<CreateNotebooksRequestDto, CreateNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/create",
			RequestBodyType = typeof(CreateNotebooksRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<CreateNotebooksResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(CreateNotebooksResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<EditNotebooksRequestDto, EditNotebooksResponseDto> EditNotebooksMapping = new HttpMethodMapping<EditNotebooksRequestDto, EditNotebooksResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notebooks/edit",
			RequestBodyType = typeof(EditNotebooksRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<EditNotebooksResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(EditNotebooksResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<GetNotesMarkupRequestDto, GetNotesMarkupResponseDto> GetNotesMarkupMapping = new HttpMethodMapping<GetNotesMarkupRequestDto, GetNotesMarkupResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/markup",
			RequestBodyType = typeof(GetNotesMarkupRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<GetNotesMarkupResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetNotesMarkupResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<GetNoteStyleStatusesRequestDto, GetNoteStyleStatusesResponseDto> GetNoteStyleStatusesMapping = new HttpMethodMapping<GetNoteStyleStatusesRequestDto, GetNoteStyleStatusesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/styles/status",
			RequestBodyType = typeof(GetNoteStyleStatusesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<GetNoteStyleStatusesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetNoteStyleStatusesResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<ChangeNoteStylesRequestDto, ChangeNoteStylesResponseDto> ChangeNoteStylesMapping = new HttpMethodMapping<ChangeNoteStylesRequestDto, ChangeNoteStylesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/notes/styles/change",
			RequestBodyType = typeof(ChangeNoteStylesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<ChangeNoteStylesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<AutocompleteTagsRequestDto, AutocompleteTagsResponseDto> AutocompleteTagsMapping = new HttpMethodMapping<AutocompleteTagsRequestDto, AutocompleteTagsResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/autocomplete/tags",
			GetUriParameters = request => new Dictionary<string, string> { { "text", request.Text }, { "limit", request.Limit == null ? null : request.Limit.Value.ToString(CultureInfo.InvariantCulture) } },
			SetUriParameters = (request, parameters) => { parameters.TryGetValue("text", out var paramtext); request.Text = paramtext; parameters.TryGetValue("limit", out var paramlimit); request.Limit = ServiceDataUtility.TryParseInt32(paramlimit); return request; },
			ResponseMappings =
			{
				new HttpResponseMapping<AutocompleteTagsResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(AutocompleteTagsResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto> GetSyncServerInfoMapping = new HttpMethodMapping<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/sync",
			GetUriParameters = request => new Dictionary<string, string> { { "clientId", request.ClientId }, { "schema", request.Schema == null ? null : request.Schema.Value.ToString(CultureInfo.InvariantCulture) } },
			SetUriParameters = (request, parameters) => { parameters.TryGetValue("clientId", out var paramclientId); request.ClientId = paramclientId; parameters.TryGetValue("schema", out var paramschema); request.Schema = ServiceDataUtility.TryParseInt32(paramschema); return request; },
			ResponseMappings =
			{
				new HttpResponseMapping<GetSyncServerInfoResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetSyncServerInfoResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<CreateSyncItemsRequestDto, CreateSyncItemsResponseDto> CreateSyncItemsMapping = new HttpMethodMapping<CreateSyncItemsRequestDto, CreateSyncItemsResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/create",
			GetUriParameters = request => new Dictionary<string, string> { { "serverId", request.ServerId }, { "clientId", request.ClientId }, { "schema", request.Schema == null ? null : request.Schema.Value.ToString(CultureInfo.InvariantCulture) } },
			SetUriParameters = (request, parameters) => { parameters.TryGetValue("serverId", out var paramserverId); request.ServerId = paramserverId; parameters.TryGetValue("clientId", out var paramclientId); request.ClientId = paramclientId; parameters.TryGetValue("schema", out var paramschema); request.Schema = ServiceDataUtility.TryParseInt32(paramschema); return request; },
			RequestBodyType = typeof(CreateSyncItemsRequestDto),
			GetRequestBody = request => new CreateSyncItemsRequestDto { Items = request.Items },
			CreateRequest = body => new CreateSyncItemsRequestDto { Items = ((CreateSyncItemsRequestDto) body).Items },
			ResponseMappings =
			{
				new HttpResponseMapping<CreateSyncItemsResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(CreateSyncItemsResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<GetSyncItemsRequestDto, GetSyncItemsResponseDto> GetSyncItemsMapping = new HttpMethodMapping<GetSyncItemsRequestDto, GetSyncItemsResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/get",
			GetUriParameters = request => new Dictionary<string, string> { { "serverId", request.ServerId }, { "clientId", request.ClientId }, { "schema", request.Schema == null ? null : request.Schema.Value.ToString(CultureInfo.InvariantCulture) } },
			SetUriParameters = (request, parameters) => { parameters.TryGetValue("serverId", out var paramserverId); request.ServerId = paramserverId; parameters.TryGetValue("clientId", out var paramclientId); request.ClientId = paramclientId; parameters.TryGetValue("schema", out var paramschema); request.Schema = ServiceDataUtility.TryParseInt32(paramschema); return request; },
			RequestBodyType = typeof(GetSyncItemsRequestDto),
			GetRequestBody = request => new GetSyncItemsRequestDto { ItemIds = request.ItemIds },
			CreateRequest = body => new GetSyncItemsRequestDto { ItemIds = ((GetSyncItemsRequestDto) body).ItemIds },
			ResponseMappings =
			{
				new HttpResponseMapping<GetSyncItemsResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetSyncItemsResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto> SyncUpMapping = new HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/up",
			GetUriParameters = request => new Dictionary<string, string> { { "serverId", request.ServerId }, { "clientId", request.ClientId }, { "schema", request.Schema == null ? null : request.Schema.Value.ToString(CultureInfo.InvariantCulture) } },
			SetUriParameters = (request, parameters) => { parameters.TryGetValue("serverId", out var paramserverId); request.ServerId = paramserverId; parameters.TryGetValue("clientId", out var paramclientId); request.ClientId = paramclientId; parameters.TryGetValue("schema", out var paramschema); request.Schema = ServiceDataUtility.TryParseInt32(paramschema); return request; },
			RequestBodyType = typeof(SyncUpRequestDto),
			GetRequestBody = request => new SyncUpRequestDto { Items = request.Items },
			CreateRequest = body => new SyncUpRequestDto { Items = ((SyncUpRequestDto) body).Items },
			ResponseMappings =
			{
				new HttpResponseMapping<SyncUpResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.Accepted,
					ResponseBodyType = typeof(SyncUpResponseDto),
				}.Build(),
			},
		}.Build();

		public static readonly HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto> SyncDownMapping = new HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/sync/down",
			GetUriParameters = request => new Dictionary<string, string> { { "serverId", request.ServerId }, { "clientId", request.ClientId }, { "schema", request.Schema == null ? null : request.Schema.Value.ToString(CultureInfo.InvariantCulture) }, { "since", request.Since } },
			SetUriParameters = (request, parameters) => { parameters.TryGetValue("serverId", out var paramserverId); request.ServerId = paramserverId; parameters.TryGetValue("clientId", out var paramclientId); request.ClientId = paramclientId; parameters.TryGetValue("schema", out var paramschema); request.Schema = ServiceDataUtility.TryParseInt32(paramschema); parameters.TryGetValue("since", out var paramsince); request.Since = paramsince; return request; },
			ResponseMappings =
			{
				new HttpResponseMapping<SyncDownResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(SyncDownResponseDto),
				}.Build(),
			},
		}.Build();
	}
}
