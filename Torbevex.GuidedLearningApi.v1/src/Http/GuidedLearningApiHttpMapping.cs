using System;
using System.Net;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.GuidedLearningApi.v1.Http
{
	/// <summary>
	/// HTTP mapping for GuidedLearningApi.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public static class GuidedLearningApiHttpMapping
	{
		/// <summary>
		/// CreateTemplate.
		/// </summary>
		public static readonly HttpMethodMapping<CreateTemplateRequestDto, CreateTemplateResponseDto> CreateTemplateMapping = new HttpMethodMapping<CreateTemplateRequestDto, CreateTemplateResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/templates",
			RequestBodyType = typeof(CreateTemplateRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<CreateTemplateResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GuidedLearningTemplateDto),
					MatchesResponse = response => response.Existing != null,
					GetResponseBody = response => response.Existing,
					CreateResponse = body => new CreateTemplateResponseDto { Existing = (GuidedLearningTemplateDto) body },
				}.Build(),
				new HttpResponseMapping<CreateTemplateResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.Created,
					ResponseBodyType = typeof(GuidedLearningTemplateDto),
					MatchesResponse = response => response.Created != null,
					GetResponseBody = response => response.Created,
					CreateResponse = body => new CreateTemplateResponseDto { Created = (GuidedLearningTemplateDto) body },
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// GetTemplates.
		/// </summary>
		public static readonly HttpMethodMapping<GetTemplatesRequestDto, GetTemplatesResponseDto> GetTemplatesMapping = new HttpMethodMapping<GetTemplatesRequestDto, GetTemplatesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/templates",
			GetUriParameters = request => new System.Collections.Generic.Dictionary<string, string>
			{
				{ "limit", request.Limit?.ToString(System.Globalization.CultureInfo.InvariantCulture) },
				{ "next", request.Next },
				{ "excludeEntriesField", request.ExcludeEntriesField?.ToString() },
				{ "excludeTemplateSessionDivisionsField", request.ExcludeTemplateSessionDivisionsField?.ToString() },
				{ "tokens", request.Tokens },
			},
			SetUriParameters = (request, parameters) =>
			{
				parameters.TryGetValue("limit", out var limitField);
				request.Limit = ServiceDataUtility.TryParseInt32(limitField);
				
				parameters.TryGetValue("next", out var nextField);
				request.Next = nextField;
				
				parameters.TryGetValue("excludeEntriesField", out var excludeEntriesFieldField);
				request.ExcludeEntriesField = ServiceDataUtility.TryParseBoolean(excludeEntriesFieldField);
				
				parameters.TryGetValue("excludeTemplateSessionDivisionsField", out var excludeTemplateSessionDivisionsFieldField);
				request.ExcludeTemplateSessionDivisionsField = ServiceDataUtility.TryParseBoolean(excludeTemplateSessionDivisionsFieldField);
				
				parameters.TryGetValue("tokens", out var tokensField);
				request.Tokens = tokensField;

				return request;
			},
			GetRequestHeaders = request => new System.Collections.Generic.Dictionary<string, string>
			{
				{ "If-None-Match", request.IfNoneMatch },
			},
			SetRequestHeaders = (request, headers) =>
			{
				headers.TryGetValue("If-None-Match", out var ifNoneMatchField);
				request.IfNoneMatch = ifNoneMatchField;
				
				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<GetTemplatesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetTemplatesResponseDto),
					GetResponseBody = response => new GetTemplatesResponseDto
					{
						Templates = response.Templates,
						Next = response.Next,
					},
					CreateResponse = body => new GetTemplatesResponseDto
					{
						Templates = ((GetTemplatesResponseDto) body).Templates,
						Next = ((GetTemplatesResponseDto) body).Next,
					},
				}.Build(),
				new HttpResponseMapping<GetTemplatesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.NotModified,
					MatchesResponse = response => response.NotModified ?? false,
					CreateResponse = body => new GetTemplatesResponseDto
					{
						NotModified = true,
					},
				}.Build(),
			},
			GetResponseHeaders = response => new System.Collections.Generic.Dictionary<string, string>
			{
				{ "ETag", response.ETag },
			},
			SetResponseHeaders = (response, headers) =>
			{
				headers.TryGetValue("ETag", out var eTagField);
				response.ETag = eTagField;
				
				return response;
			},
		}.Build();

		/// <summary>
		/// GetTemplate.
		/// </summary>
		public static readonly HttpMethodMapping<GetTemplateRequestDto, GetTemplateResponseDto> GetTemplateMapping = new HttpMethodMapping<GetTemplateRequestDto, GetTemplateResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/templates/{token}",
			ValidateRequest = request =>
			{
				if (string.IsNullOrEmpty(request.Token))
				{
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("token"));
				}
				return ServiceResult.Success();
			},
			GetUriParameters = request => new System.Collections.Generic.Dictionary<string, string>
			{
				{ "token", request.Token },
				{ "version", request.Version },
			},
			SetUriParameters = (request, parameters) =>
			{
				parameters.TryGetValue("version", out var versionField);
				request.Version = versionField;
				
				parameters.TryGetValue("token", out var tokenField);
				request.Token = tokenField;

				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<GetTemplateResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GuidedLearningTemplateDto),
					MatchesResponse = response => response.Template != null,
					GetResponseBody = response => response.Template,
					CreateResponse = body => new GetTemplateResponseDto { Template = (GuidedLearningTemplateDto) body },
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// GetPlan.
		/// </summary>
		public static readonly HttpMethodMapping<GetPlanRequestDto, GetPlanResponseDto> GetPlanMapping = new HttpMethodMapping<GetPlanRequestDto, GetPlanResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/plans/{planId}",
			ValidateRequest = request =>
			{
				if (string.IsNullOrEmpty(request.PlanId))
				{
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("planId"));
				}
				return ServiceResult.Success();
			},
			GetUriParameters = request => new System.Collections.Generic.Dictionary<string, string>
			{
				{ "planId", request.PlanId },
				{ "excludeTemplateSessionDivisionsField", request.ExcludeTemplateSessionDivisionsField?.ToString() },
			},
			SetUriParameters = (request, parameters) =>
			{
				parameters.TryGetValue("excludeTemplateSessionDivisionsField", out var excludeTemplateSessionDivisionsFieldField);
				request.ExcludeTemplateSessionDivisionsField = ServiceDataUtility.TryParseBoolean(excludeTemplateSessionDivisionsFieldField);
				
				parameters.TryGetValue("planId", out var planIdField);
				request.PlanId = planIdField;

				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<GetPlanResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GuidedLearningPlanDto),
					MatchesResponse = response => response.Plan != null,
					GetResponseBody = response => response.Plan,
					CreateResponse = body => new GetPlanResponseDto { Plan = (GuidedLearningPlanDto) body },
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// UpdatePlanProgress.
		/// </summary>
		public static readonly HttpMethodMapping<UpdatePlanProgressRequestDto, UpdatePlanProgressResponseDto> UpdatePlanProgressMapping = new HttpMethodMapping<UpdatePlanProgressRequestDto, UpdatePlanProgressResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/plans/{planId}/progress",
			ValidateRequest = request =>
			{
				if (string.IsNullOrEmpty(request.PlanId))
				{
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("planId"));
				}
				return ServiceResult.Success();
			},
			GetUriParameters = request => new System.Collections.Generic.Dictionary<string, string>
			{
				{ "planId", request.PlanId },
			},
			SetUriParameters = (request, parameters) =>
			{
				parameters.TryGetValue("planId", out var planIdField);
				request.PlanId = planIdField;

				return request;
			},
			RequestBodyType = typeof(UpdatePlanProgressRequestDto),
			GetRequestBody = request => new UpdatePlanProgressRequestDto
			{
				CurrentScreenIndex = request.CurrentScreenIndex,
				CompletedScreenIndex = request.CompletedScreenIndex,
				SecondsToAdd = request.SecondsToAdd,
			},
			CreateRequest = body => new UpdatePlanProgressRequestDto
			{
				CurrentScreenIndex = ((UpdatePlanProgressRequestDto) body).CurrentScreenIndex,
				CompletedScreenIndex = ((UpdatePlanProgressRequestDto) body).CompletedScreenIndex,
				SecondsToAdd = ((UpdatePlanProgressRequestDto) body).SecondsToAdd,
			},
			ResponseMappings =
			{
				new HttpResponseMapping<UpdatePlanProgressResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GuidedLearningPlanProgressDto),
					MatchesResponse = response => response.Progress != null,
					GetResponseBody = response => response.Progress,
					CreateResponse = body => new UpdatePlanProgressResponseDto { Progress = (GuidedLearningPlanProgressDto) body },
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// CreatePlan.
		/// </summary>
		public static readonly HttpMethodMapping<CreatePlanRequestDto, CreatePlanResponseDto> CreatePlanMapping = new HttpMethodMapping<CreatePlanRequestDto, CreatePlanResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/plans",
			RequestBodyType = typeof(CreatePlanRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<CreatePlanResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GuidedLearningPlanDto),
					MatchesResponse = response => response.Plan != null,
					GetResponseBody = response => response.Plan,
					CreateResponse = body => new CreatePlanResponseDto { Plan = (GuidedLearningPlanDto) body },
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// DeletePlan.
		/// </summary>
		public static readonly HttpMethodMapping<DeletePlanRequestDto, DeletePlanResponseDto> DeletePlanMapping = new HttpMethodMapping<DeletePlanRequestDto, DeletePlanResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Delete,
			Path = "/plans/{planId}",
			ValidateRequest = request =>
			{
				if (string.IsNullOrEmpty(request.PlanId))
				{
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("planId"));
				}
				return ServiceResult.Success();
			},
			GetUriParameters = request => new System.Collections.Generic.Dictionary<string, string>
			{
				{ "planId", request.PlanId },
			},
			SetUriParameters = (request, parameters) =>
			{
				parameters.TryGetValue("planId", out var planIdField);
				request.PlanId = planIdField;

				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<DeletePlanResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.NoContent,
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// ListPlans.
		/// </summary>
		public static readonly HttpMethodMapping<ListPlansRequestDto, ListPlansResponseDto> ListPlansMapping = new HttpMethodMapping<ListPlansRequestDto, ListPlansResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/plans/list",
			RequestBodyType = typeof(ListPlansRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<ListPlansResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(ListPlansResponseDto),
				}.Build(),
			},
		}.Build();
	}
}
