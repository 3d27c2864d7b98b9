/*
 * Extension methods on IDataTypesApi that build a request DTO from plain arguments, call the
 * matching API method, and mostly narrow the response with Map to just the part a caller wants.
 * The single-item getters wrap their item in a one-element array and go through the batch
 * shortcuts, then take the first result. The by-name, by-alias, by-raw and by-URI getters build an
 * id DTO with one field set and call those single-item getters. Sequence arguments pass through
 * ToReadOnlyCollection so the request list properties receive an IReadOnlyList. No state is kept
 * between calls.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Utility methods for interacting with <see cref="IDataTypesApi"/>.
	/// </summary>
	public static class DataTypesApiServiceUtility
	{
		/// <summary>
		/// Shortcut method for getting a data type batch.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<GetDataTypeBatchResponseDto>> GetDataTypeBatchAsync(this IDataTypesApi api, IEnumerable<DataTypeIdDto> items, DataTypeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Items goes through ToReadOnlyCollection; a null settings argument is stored as null
			// in the request.
			var request = new GetDataTypeBatchRequestDto
			{
				Items = ToReadOnlyCollection(items),
				Settings = settings,
			};
			// The API task is returned without awaiting, so this method adds no async state
			// machine and any result or exception comes straight from the API call.
			return api.GetDataTypeBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Shortcut method for getting a data type.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<DataTypeDto>> GetDataTypeAsync(this IDataTypesApi api, DataTypeIdDto item, DataTypeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A one-element array makes the batch request carry exactly this item, so its result
			// is expected at index 0 of Results.
			var response = await api.GetDataTypeBatchAsync(new[] { item }, settings, cancellationToken).ConfigureAwait(false);
			// Map projects the batch response to its first result; if Results is empty,
			// FirstOrDefault gives a null DataTypeDto.
			return response.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Shortcut method for getting a reference batch.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<GetReferenceBatchResponseDto>> GetReferenceBatchAsync(this IDataTypesApi api, IEnumerable<ReferenceIdDto> items, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Same shape as the data type batch request: the sequence becomes a read-only list and
			// settings may be null.
			var request = new GetReferenceBatchRequestDto
			{
				Items = ToReadOnlyCollection(items),
				Settings = settings,
			};
			// Returned without awaiting, as in GetDataTypeBatchAsync.
			return api.GetReferenceBatchAsync(request, cancellationToken);
		}

		/// <summary>
		/// Shortcut method for getting a reference.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<ReferenceDto>> GetReferenceAsync(this IDataTypesApi api, ReferenceIdDto item, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A one-element array sends the single reference id through the batch endpoint.
			var response = await api.GetReferenceBatchAsync(new[] { item }, settings, cancellationToken).ConfigureAwait(false);
			// Takes the first batch result; an empty Results list maps to a null ReferenceDto.
			return response.Map(x => x.Results.FirstOrDefault());
		}

		/// <summary>
		/// Shortcut method for getting a data type by name.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<DataTypeDto>> GetDataTypeByNameAsync(this IDataTypesApi api, string name, DataTypeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Only Name is set, so Alias stays null in the id sent to the server.
			return api.GetDataTypeAsync(new DataTypeIdDto { Name = name }, settings, cancellationToken);
		}

		/// <summary>
		/// Shortcut method for getting a data type by alias.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<DataTypeDto>> GetDataTypeByAliasAsync(this IDataTypesApi api, string alias, DataTypeSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Only Alias is set; Name stays null.
			return api.GetDataTypeAsync(new DataTypeIdDto { Alias = alias }, settings, cancellationToken);
		}

		/// <summary>
		/// Shortcut method for getting a reference by raw value.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<ReferenceDto>> GetReferenceByRawAsync(this IDataTypesApi api, string raw, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Only Raw is set on the reference id.
			return api.GetReferenceAsync(new ReferenceIdDto { Raw = raw }, settings, cancellationToken);
		}

		/// <summary>
		/// Shortcut method for getting a reference by URI.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<ReferenceDto>> GetReferenceByUriAsync(this IDataTypesApi api, string uri, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Only Uri is set on the reference id.
			return api.GetReferenceAsync(new ReferenceIdDto { Uri = uri }, settings, cancellationToken);
		}

		/// <summary>
		/// Shortcut method for comparing reference lists.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<IReadOnlyList<ReferenceComparisonDto>>> CompareReferencesAsync(this IDataTypesApi api, IEnumerable<ReferenceIdDto> firsts, IEnumerable<ReferenceIdDto> seconds, ReferenceComparisonSettingsDto settings, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Unlike most shortcuts here, settings has no default and must be passed, though null
			// is still accepted; both lists are converted independently.
			var request = new CompareReferencesRequestDto
			{
				Firsts = ToReadOnlyCollection(firsts),
				Seconds = ToReadOnlyCollection(seconds),
				Settings = settings,
			};
			var response = await api.CompareReferencesAsync(request, cancellationToken).ConfigureAwait(false);
			// The caller gets the comparison Items list itself rather than the response wrapper.
			return response.Map(x => x.Items);
		}

		/// <summary>
		/// Shortcut method for converting references.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<IReadOnlyList<ConvertedReferenceDto>>> ConvertReferencesAsync(this IDataTypesApi api, IEnumerable<ReferenceIdDto> items, IEnumerable<DataTypeIdDto> dataTypes, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// ResultsField is left null here, so the response is read through its Items list.
			var request = new ConvertReferencesRequestDto
			{
				Items = ToReadOnlyCollection(items),
				DataTypes = ToReadOnlyCollection(dataTypes),
				Settings = settings,
			};
			var response = await api.ConvertReferencesAsync(request, cancellationToken).ConfigureAwait(false);
			// Maps to Items, the list of converted references.
			return response.Map(x => x.Items);
		}

		/// <summary>
		/// Shortcut method for converting references as results.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<IReadOnlyList<global::Facility.Core.ServiceResult<ConvertedReferenceDto>>>> ConvertReferencesToResultsAsync(this IDataTypesApi api, IEnumerable<ReferenceIdDto> items, IEnumerable<DataTypeIdDto> dataTypes, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// ResultsField is set to true, which asks for the Results list in place of errors; the
			// rest of the request matches ConvertReferencesAsync.
			var request = new ConvertReferencesRequestDto
			{
				Items = ToReadOnlyCollection(items),
				DataTypes = ToReadOnlyCollection(dataTypes),
				Settings = settings,
				ResultsField = true,
			};
			var response = await api.ConvertReferencesAsync(request, cancellationToken).ConfigureAwait(false);
			// Maps to Results instead of Items, giving one ServiceResult per conversion inside the
			// outer result.
			return response.Map(x => x.Results);
		}

		/// <summary>
		/// Shortcut method for parsing a single reference.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<ReferenceDto>> TryParseSingleReferenceAsync(this IDataTypesApi api, string text, DataTypeIdDto dataType, string language, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Limit is 1 and Kind is left unset, so at most one parsed item is asked for.
			var request = new ParseReferencesRequestDto
			{
				Text = text,
				DataType = dataType,
				Language = language,
				Limit = 1,
				Settings = settings,
			};
			var response = await api.ParseReferencesAsync(request, cancellationToken).ConfigureAwait(false);
			// The null-conditional turns an empty Items list into a null ReferenceDto, so "no
			// match" arrives as a value of null rather than as an error.
			return response.Map(x => x.Items.FirstOrDefault()?.Reference);
		}

		/// <summary>
		/// Shortcut method for parsing multiple references.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<ParseReferencesResponseDto>> ParseMultipleReferencesAsync(this IDataTypesApi api, string text, DataTypeIdDto dataType, string language, int? limit = default(int?), int? offset = default(int?), ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Kind is Multiple; limit and offset default to null and are passed on unchanged for
			// paging.
			var request = new ParseReferencesRequestDto
			{
				Text = text,
				DataType = dataType,
				Kind = ParseReferencesKind.Multiple,
				Language = language,
				Limit = limit,
				Offset = offset,
				Settings = settings,
			};
			// The whole response is returned, so the caller can read every parsed item rather than
			// only a list.
			return await api.ParseReferencesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Shortcut method for scanning references.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<ParseReferencesResponseDto>> ScanReferencesAsync(this IDataTypesApi api, string text, DataTypeIdDto dataType, string language, int? limit = default(int?), int? offset = default(int?), ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Identical to ParseMultipleReferencesAsync except that Kind is Scan.
			var request = new ParseReferencesRequestDto
			{
				Text = text,
				DataType = dataType,
				Kind = ParseReferencesKind.Scan,
				Language = language,
				Limit = limit,
				Offset = offset,
				Settings = settings,
			};
			// Returns the full parse response without mapping.
			return await api.ParseReferencesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Shortcut method for transforming references.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<IReadOnlyList<ReferenceDto>>> TransformReferencesAsync(this IDataTypesApi api, IEnumerable<ReferenceIdDto> items, bool? sort = default(bool?), bool? merge = default(bool?), DataTypeIdDto convertTo = null, ReferenceSettingsDto settings = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Sort, Merge and ConvertTo stay null unless given, leaving those choices out of the
			// request.
			var request = new TransformReferencesRequestDto
			{
				Items = ToReadOnlyCollection(items),
				Sort = sort,
				Merge = merge,
				ConvertTo = convertTo,
				Settings = settings,
			};
			// Awaited so the response can be mapped.
			var response = await api.TransformReferencesAsync(request, cancellationToken).ConfigureAwait(false);
			// Only the transformed Items list is returned.
			return response.Map(x => x.Items);
		}

		/// <summary>
		/// Shortcut method for getting nearby Bible references.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(this IDataTypesApi api, ReferenceIdDto item, NearbyBibleReferenceKind kind, int? limit, bool? totalField, ReferenceSettingsDto settings, CancellationToken cancellationToken) =>
			GetNearbyBibleReferencesAsync(api, item, kind, limit, totalField, settings, next: null, skip: null, cancellationToken: cancellationToken);

		/// <summary>
		/// Shortcut method for getting nearby Bible references.
		/// </summary>
		public static Task<global::Facility.Core.ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(this IDataTypesApi api, ReferenceIdDto item, NearbyBibleReferenceKind kind, int? limit, bool? totalField, ReferenceSettingsDto settings, string next, CancellationToken cancellationToken) =>
			GetNearbyBibleReferencesAsync(api, item, kind, limit, totalField, settings, next, skip: null, cancellationToken: cancellationToken);

		/// <summary>
		/// Shortcut method for getting nearby Bible references.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(this IDataTypesApi api, ReferenceIdDto item, NearbyBibleReferenceKind kind, int? limit = default(int?), bool? totalField = default(bool?), ReferenceSettingsDto settings = null, string next = null, int? skip = default(int?), CancellationToken cancellationToken = default(CancellationToken))
		{
			// This overload sets Item and leaves DataType unset; the two shorter overloads forward
			// here, the first with next and skip null, the second with skip null.
			var request = new GetNearbyBibleReferencesRequestDto
			{
				Item = item,
				Kind = kind,
				Limit = limit,
				TotalField = totalField,
				Settings = settings,
				Next = next,
				Skip = skip,
			};
			// Returns the response as a whole, with no Map.
			return await api.GetNearbyBibleReferencesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Shortcut method for getting nearby Bible references.
		/// </summary>
		public static async Task<global::Facility.Core.ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(this IDataTypesApi api, DataTypeIdDto dataType, NearbyBibleReferenceKind kind, int? limit = default(int?), bool? totalField = default(bool?), ReferenceSettingsDto settings = null, string next = null, int? skip = default(int?), CancellationToken cancellationToken = default(CancellationToken))
		{
			// This overload sets DataType instead of Item; the other fields match the reference
			// overload.
			var request = new GetNearbyBibleReferencesRequestDto
			{
				DataType = dataType,
				Kind = kind,
				Limit = limit,
				TotalField = totalField,
				Settings = settings,
				Next = next,
				Skip = skip,
			};
			// Returns the whole response, as in the reference overload.
			return await api.GetNearbyBibleReferencesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Gives a read-only list while avoiding a copy when one is not needed.
		/// </summary>
		private static IReadOnlyList<T> ToReadOnlyCollection<T>(IEnumerable<T> seq)
		{
			// A ReadOnlyCollection is returned unchanged. An array or List (any IList<T>) is
			// wrapped without copying, so later changes to it show through. Any other sequence,
			// for example a LINQ Where query, is enumerated once by ToList and then wrapped. A
			// null sequence reaches ToList, which throws ArgumentNullException.
			return (seq as ReadOnlyCollection<T>) ?? new ReadOnlyCollection<T>((seq as IList<T>) ?? seq.ToList());
		}
	}
}
