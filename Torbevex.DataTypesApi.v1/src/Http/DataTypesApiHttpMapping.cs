using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net;
using System.Net.Http;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.DataTypesApi.v1.Http
{
	/// <summary>
	/// HTTP mapping between service methods and HTTP requests.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public static class DataTypesApiHttpMapping
	{
		/// <summary>
		/// HTTP mapping for the GetDataType method.
		/// </summary>
		public static readonly HttpMethodMapping<GetDataTypeRequestDto, GetDataTypeResponseDto> GetDataTypeMapping = new HttpMethodMapping<GetDataTypeRequestDto, GetDataTypeResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/datatypes/{name}",
			ValidateRequest = request =>
			{
				if (string.IsNullOrEmpty(request.Name))
					return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("name"));

				return ServiceResult.Success();
			},
			GetUriParameters = request => new Dictionary<string, string>
			{
				{ "name", request.Name },
				{ "lang", request.Language },
				{ "style", request.Style?.ToString() },
				{ "rich", request.RichTextXmlField?.ToString() },
			},
			SetUriParameters = (request, parameters) =>
			{
				parameters.TryGetValue("lang", out var langText);
				request.Language = langText;
				parameters.TryGetValue("style", out var styleText);
				request.Style = styleText == null ? (RenderedDataTypeStyle?) null : new RenderedDataTypeStyle(styleText);
				parameters.TryGetValue("rich", out var richText);
				request.RichTextXmlField = ServiceDataUtility.TryParseBoolean(richText);
				parameters.TryGetValue("name", out var nameText);
				request.Name = nameText;
				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<GetDataTypeResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(DataTypeDto),
					MatchesResponse = response => response.DataType != null,
					GetResponseBody = response => response.DataType,
					CreateResponse = body => new GetDataTypeResponseDto { DataType = (DataTypeDto) body },
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the GetDataTypeBatch method.
		/// </summary>
		public static readonly HttpMethodMapping<GetDataTypeBatchRequestDto, GetDataTypeBatchResponseDto> GetDataTypeBatchMapping = new HttpMethodMapping<GetDataTypeBatchRequestDto, GetDataTypeBatchResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/datatypes/get",
			RequestBodyType = typeof(GetDataTypeBatchRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<GetDataTypeBatchResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetDataTypeBatchResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the GetReference method.
		/// </summary>
		public static readonly HttpMethodMapping<GetReferenceRequestDto, GetReferenceResponseDto> GetReferenceMapping = new HttpMethodMapping<GetReferenceRequestDto, GetReferenceResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Get,
			Path = "/datatypes/references/reference",
			GetUriParameters = request => new Dictionary<string, string>
			{
				{ "raw", request.Raw },
				{ "uri", request.Uri },
				{ "dt", request.DataTypeName },
				{ "text", request.Text },
				{ "lang", request.Language },
				{ "style", request.Style?.ToString() },
				{ "rich", request.RichTextXmlField?.ToString() },
			},
			SetUriParameters = (request, parameters) =>
			{
				parameters.TryGetValue("raw", out var rawText);
				request.Raw = rawText;
				parameters.TryGetValue("uri", out var uriText);
				request.Uri = uriText;
				parameters.TryGetValue("dt", out var datatypenameText);
				request.DataTypeName = datatypenameText;
				parameters.TryGetValue("text", out var textText);
				request.Text = textText;
				parameters.TryGetValue("lang", out var langText);
				request.Language = langText;
				parameters.TryGetValue("style", out var styleText);
				request.Style = styleText == null ? (RenderedReferenceStyle?) null : new RenderedReferenceStyle(styleText);
				parameters.TryGetValue("rich", out var richText);
				request.RichTextXmlField = ServiceDataUtility.TryParseBoolean(richText);
				return request;
			},
			ResponseMappings =
			{
				new HttpResponseMapping<GetReferenceResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetReferenceResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the GetReferenceBatch method.
		/// </summary>
		public static readonly HttpMethodMapping<GetReferenceBatchRequestDto, GetReferenceBatchResponseDto> GetReferenceBatchMapping = new HttpMethodMapping<GetReferenceBatchRequestDto, GetReferenceBatchResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/datatypes/references/get",
			RequestBodyType = typeof(GetReferenceBatchRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<GetReferenceBatchResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetReferenceBatchResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the CompareReferences method.
		/// </summary>
		public static readonly HttpMethodMapping<CompareReferencesRequestDto, CompareReferencesResponseDto> CompareReferencesMapping = new HttpMethodMapping<CompareReferencesRequestDto, CompareReferencesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/datatypes/references/compare",
			RequestBodyType = typeof(CompareReferencesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<CompareReferencesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(CompareReferencesResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the ConvertReferences method.
		/// </summary>
		public static readonly HttpMethodMapping<ConvertReferencesRequestDto, ConvertReferencesResponseDto> ConvertReferencesMapping = new HttpMethodMapping<ConvertReferencesRequestDto, ConvertReferencesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/datatypes/references/convert",
			RequestBodyType = typeof(ConvertReferencesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<ConvertReferencesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(ConvertReferencesResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the ParseReferences method.
		/// </summary>
		public static readonly HttpMethodMapping<ParseReferencesRequestDto, ParseReferencesResponseDto> ParseReferencesMapping = new HttpMethodMapping<ParseReferencesRequestDto, ParseReferencesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/datatypes/references/parse",
			RequestBodyType = typeof(ParseReferencesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<ParseReferencesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(ParseReferencesResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the TransformReferences method.
		/// </summary>
		public static readonly HttpMethodMapping<TransformReferencesRequestDto, TransformReferencesResponseDto> TransformReferencesMapping = new HttpMethodMapping<TransformReferencesRequestDto, TransformReferencesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/datatypes/references/transform",
			RequestBodyType = typeof(TransformReferencesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<TransformReferencesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(TransformReferencesResponseDto),
				}.Build(),
			},
		}.Build();

		/// <summary>
		/// HTTP mapping for the GetNearbyBibleReferences method.
		/// </summary>
		public static readonly HttpMethodMapping<GetNearbyBibleReferencesRequestDto, GetNearbyBibleReferencesResponseDto> GetNearbyBibleReferencesMapping = new HttpMethodMapping<GetNearbyBibleReferencesRequestDto, GetNearbyBibleReferencesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/datatypes/references/bible/nearby",
			RequestBodyType = typeof(GetNearbyBibleReferencesRequestDto),
			ResponseMappings =
			{
				new HttpResponseMapping<GetNearbyBibleReferencesResponseDto>.Builder
				{
					StatusCode = HttpStatusCode.OK,
					ResponseBodyType = typeof(GetNearbyBibleReferencesResponseDto),
				}.Build(),
			},
		}.Build();
	}
}
