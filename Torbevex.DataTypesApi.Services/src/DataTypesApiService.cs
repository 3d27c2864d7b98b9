/*
 * Exposes Libronix data types and references through request/response DTOs. Each public async
 * method passes its request to a synchronous private handler through CreateServiceMethodTask,
 * which runs it at once and wraps the ServiceResult in a completed task. Handlers resolve
 * identifiers with OpenDataType and OpenReference, which report bad or unknown input as
 * ServiceResult failures instead of throwing. They then work on the Libronix objects and turn them
 * back into DTOs with the Map methods, whose settings objects decide which optional fields get
 * filled. Shared state is static: default settings, a concurrent set of data type names already
 * logged as missing, and a table of strategies for walking Bible references.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.DataTypesApi.v1;
using Libronix.DataTypes;
using Libronix.DataTypes.Bible;
using Libronix.DataTypes.Morph;
using Libronix.DataTypes.Specific;
using Libronix.DigitalLibrary.RichText;
using Libronix.Globalization;
using Libronix.RichText;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Logging;

namespace Torbevex.DataTypesApi.Services
{
	/// <summary>
	/// A service that uses Libronix data types to provide information about data types, references, and
	/// related functions.
	/// </summary>
	public sealed class DataTypesApiService : IDataTypesApi
	{
		/// <summary>
		/// Creates a <see cref="DataTypesApiService"/>.
		/// </summary>
		public DataTypesApiService()
			: this(loggingService: null)
		{
		}

		/// <summary>
		/// Creates a <see cref="DataTypesApiService"/> that uses the specified LoggingService.
		/// </summary>
		/// <param name="loggingService">Logging service.</param>
		public DataTypesApiService(LoggingService? loggingService)
		{
			// The parameterless constructor passes null here, so it logs through
			// LoggingService.Default.
			Log = (loggingService ?? LoggingService.Default).GetLogger("DataTypesApiService");
		}

		/// <inheritdoc />
		public Task<ServiceResult<GetDataTypeResponseDto>> GetDataTypeAsync(GetDataTypeRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(GetDataType, request);

		/// <inheritdoc />
		public Task<ServiceResult<GetDataTypeBatchResponseDto>> GetDataTypeBatchAsync(GetDataTypeBatchRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(GetDataTypeBatch, request);

		/// <inheritdoc />
		public Task<ServiceResult<GetReferenceResponseDto>> GetReferenceAsync(GetReferenceRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(GetReference, request);

		/// <inheritdoc />
		public Task<ServiceResult<GetReferenceBatchResponseDto>> GetReferenceBatchAsync(GetReferenceBatchRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(GetReferenceBatch, request);

		/// <inheritdoc />
		public Task<ServiceResult<CompareReferencesResponseDto>> CompareReferencesAsync(CompareReferencesRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(CompareReferences, request);

		/// <inheritdoc />
		public Task<ServiceResult<ConvertReferencesResponseDto>> ConvertReferencesAsync(ConvertReferencesRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(ConvertReferences, request);

		/// <inheritdoc />
		public Task<ServiceResult<ParseReferencesResponseDto>> ParseReferencesAsync(ParseReferencesRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(ParseReferences, request);

		/// <inheritdoc />
		public Task<ServiceResult<TransformReferencesResponseDto>> TransformReferencesAsync(TransformReferencesRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(TransformReferences, request);

		/// <inheritdoc />
		public Task<ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(GetNearbyBibleReferencesRequestDto request, CancellationToken cancellationToken) =>
			CreateServiceMethodTask(GetNearbyBibleReferences, request);

		/// <summary>
		/// Returns null for a null data type. Name and Alias are always filled, while Rendered and
		/// Traits are computed only when the settings ask for them. The static default settings are
		/// a blank object, so with no settings only the name and alias come back.
		/// </summary>
		private DataTypeDto? MapDataType(DataType? dataType, DataTypeSettingsDto? settings)
		{
			if (dataType is null)
				return null;

			settings ??= s_defaultDataTypeSettings;
			return new DataTypeDto
			{
				Name = dataType.Name,
				Alias = dataType.UriAlias,
				Rendered = settings.RenderedSettings is not null ? GetRenderedDataType(dataType, settings.RenderedSettings) : null,
				Traits = settings.TraitsField == true ? GetDataTypeTraits(dataType) : null,
			};
		}

		/// <summary>
		/// Each DTO field is computed only when its setting is present or true. A null Format
		/// counts as Raw, so the default output is the raw string alone. The Bible, Morph and Lemma
		/// sections use `as` casts, so for a reference of another kind they stay null even when
		/// requested. NarrowSuperset recurses with its own nested settings, so the nesting depth of
		/// the settings objects bounds the recursion.
		/// </summary>
		private ReferenceDto? MapReference(DataTypeReference? reference, ReferenceSettingsDto? settings)
		{
			if (reference == null)
				return null;

			settings ??= s_defaultReferenceSettings;
			return new ReferenceDto
			{
				Raw = settings.Format == null || settings.Format == ReferenceFormat.Raw ? reference.SaveToString() : null,
				Uri = settings.Format == ReferenceFormat.Uri ? DataTypeUtility.SaveForUri(reference) : null,
				DataType = settings.DataTypeSettings is not null ? MapDataType(reference.DataType, settings.DataTypeSettings) : null,
				Rendered = settings.RenderedSettings is not null ? MapRenderedReference(reference, settings.RenderedSettings) : null,
				Range = settings.RangeSettings is not null ? MapReferenceRange(reference, settings.RangeSettings) : null,
				SortKey = settings.SortKeyField == true ? reference.GetSortKey() : null,
				StartSortKey = settings.StartSortKeyField == true ? reference.GetStartSortKey() : null,
				PastEndSortKey = settings.PastEndSortKeyField == true ? reference.GetPastEndSortKey() : null,
				Bible = settings.BibleField == true ? MapBibleReference(reference as BibleReference) : null,
				Morph = settings.MorphSettings is not null ? MapMorphReference(reference as MorphReference, settings.MorphSettings) : null,
				Lemma = settings.LemmaField == true ? MapLemmaReference(reference as LemmaReference) : null,
				NarrowSuperset = settings.NarrowSupersetSettings is not null ? MapReference(reference.GetNarrowSuperset(), settings.NarrowSupersetSettings) : null,
			};
		}

		/// <summary>
		/// Pairs the mapped reference with the offset and length of the span of input text it was
		/// parsed from.
		/// </summary>
		private ParsedReferenceDto? MapParsedReference(ParsedReference? parsedReference, ReferenceSettingsDto? settings)
		{
			if (parsedReference is null)
				return null;

			return new ParsedReferenceDto
			{
				Reference = MapReference(parsedReference.Reference, settings),
				TextOffset = parsedReference.TextIndex,
				TextLength = parsedReference.TextLength,
			};
		}

		/// <summary>
		/// One converted item can hold several references because a conversion may yield more than
		/// one. Each of them is mapped with the same settings.
		/// </summary>
		private ConvertedReferenceDto? MapConvertedReference(IEnumerable<DataTypeReference>? references, ReferenceSettingsDto? settings)
		{
			if (references is null)
				return null;

			return new ConvertedReferenceDto
			{
				References = references.Select(x => MapReference(x, settings)).ToReadOnlyCollection(),
			};
		}

		/// <summary>
		/// Name wins over Alias when both are given, and a name must match a key of the manager's
		/// DataTypes exactly. An alias is tried first as an alias and then as a plain name, so
		/// callers may pass either one there. A request with neither field set is an "empty data
		/// type" error rather than a not-found.
		/// </summary>
		private ServiceResult<DataType> OpenDataType(DataTypeIdDto? request)
		{
			if (request is null)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestMissingDataType());

			var manager = DataTypeManager.Instance;

			if (request.Name != null)
			{
				var dataType = manager.DataTypes.GetValueOrDefault(request.Name);
				if (dataType is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateNotFoundDataTypeByName(request.Name));

				return ServiceResult.Success(dataType);
			}

			if (request.Alias != null)
			{
				var dataType = manager.FindDataTypeByAlias(request.Alias) ?? manager.DataTypes.GetValueOrDefault(request.Alias);
				if (dataType is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateNotFoundDataTypeByAlias(request.Alias));

				return ServiceResult.Success(dataType);
			}

			return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestEmptyDataType());
		}

		/// <summary>
		/// The identifier forms are tried in a fixed order: Raw, Uri, Text, Range, Bible. The first
		/// non-null form decides the result and later ones are ignored. DataType matters only for
		/// Text, Range and Bible. defaultDataType lets range endpoints inherit the enclosing
		/// request's data type when they omit their own.
		/// </summary>
		private ServiceResult<DataTypeReference> OpenReference(ReferenceIdDto? request, DataType? defaultDataType = null)
		{
			if (request is null)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestMissingReference());

			if (request.Raw != null)
			{
				var raw = request.Raw;
				var reference = DataTypeUtility.TryLoadReference(raw);
				if (reference is null)
				{
					// After a failed load, the text before the first dot is treated as a data type
					// name. If no data type has that name, the failure is logged. TryAdd succeeds
					// only the first time for each name, so each unknown name is logged at most
					// once per process. Example: "abc.12" gives the name "abc".
					int dotIndex = raw.IndexOf(".", StringComparison.Ordinal);
					if (dotIndex != -1)
					{
						string name = raw.Substring(0, dotIndex);
						if (!DataTypeManager.Instance.DataTypes.ContainsKey(name) && s_ignoredMissingDataTypeNames.TryAdd(name, true))
							Log.Error("Failed to load reference with missing data type: {0}", raw);
					}

					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateNotFoundReferenceByRaw(raw));
				}

				return ServiceResult.Success(reference);
			}

			if (request.Uri != null)
			{
				var reference = DataTypeUtility.TryLoadReferenceFromUri(request.Uri);
				if (reference is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateNotFoundReferenceByUri(request.Uri));

				return ServiceResult.Success(reference);
			}

			// Starts from the inherited default and is replaced when the request names its own
			// data type. A lookup failure is wrapped so the error says it concerns this
			// reference's data type.
			var dataType = defaultDataType;
			if (request.DataType != null)
			{
				var dataTypeResult = OpenDataType(request.DataType);
				if (dataTypeResult.IsFailure)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateReferenceHasBadDataType(dataTypeResult.Error));

				dataType = dataTypeResult.Value;
			}

			if (request.Text != null)
			{
				if (dataType is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestReferenceMissingDataType());

				if (!dataType.CanParse)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestDataTypeParsingNotAvailable(dataType.Name));

				// Text is parsed with the format info for the requested language, so the same text
				// can parse differently per culture.
				var info = GetFormatInfo(dataType, request.Language);
				var reference = info.ParseReference(request.Text);
				if (reference is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateNotFoundReferenceByText(request.Text, request.Language, dataType.Name));

				return ServiceResult.Success(reference);
			}

			if (request.Range != null)
			{
				// Both endpoints are opened recursively with the same data type, so a Text
				// endpoint can omit its own. A range with no End resolves to the start reference
				// alone.
				var startResult = OpenReference(request.Range.Start, dataType);
				if (startResult.IsFailure)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateReferenceHasBadRangeStart(startResult.Error));
				if (request.Range.End == null)
					return startResult;

				var endResult = OpenReference(request.Range.End, dataType);
				if (endResult.IsFailure)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateReferenceHasBadRangeEnd(endResult.Error));

				var start = startResult.Value;
				var end = endResult.Value;

				// A range is only built when the start's data type supports ranges and the end has
				// that same data type.
				var rangedDataType = start.DataType as IRangedDataType;
				if (rangedDataType is null || rangedDataType != end.DataType)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestReferenceRange());

				// An ArgumentException from building the range becomes an invalid-range error. The
				// exception message is kept as the inner error instead of escaping the service.
				try
				{
					return ServiceResult.Success(rangedDataType.CreateReferenceRange(start, end));
				}
				catch (ArgumentException ex)
				{
					var error = DataTypesApiServiceErrors.CreateInvalidRequestReferenceRange();
					error.InnerError = ServiceErrors.CreateInvalidRequest(ex.Message);
					return ServiceResult.Failure(error);
				}
			}

			if (request.Bible != null)
			{
				// The Bible form needs a Bible data type, taken from request.DataType or inherited
				// from the enclosing range.
				if (!(dataType is BibleDataType bibleDataType))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Data type must be a Bible data type."));

				// Map upcasts the successful BibleReference so it fits the general result type.
				// Failures pass through unchanged.
				return OpenBibleReference(bibleDataType, request.Bible).Map(x => (DataTypeReference) x);
			}

			return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestEmptyReference());
		}

		/// <summary>
		/// Looks up a single data type by name only. It builds settings that always request traits
		/// and rendering with the caller's language, style and rich-text choice.
		/// </summary>
		private ServiceResult<GetDataTypeResponseDto> GetDataType(GetDataTypeRequestDto request)
		{
			if (request.Name is null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("name"));

			// This calls the (DataTypeIdDto, DataTypeSettingsDto) overload, not this method
			// recursively.
			var dataTypeResult = GetDataType(new DataTypeIdDto { Name = request.Name }, new DataTypeSettingsDto
			{
				RenderedSettings = new RenderedDataTypeSettingsDto
				{
					Language = request.Language,
					Style = request.Style,
					RichTextXmlField = request.RichTextXmlField,
				},
				TraitsField = true,
			});

			return dataTypeResult.Map(x => new GetDataTypeResponseDto { DataType = x });
		}

		/// <summary>
		/// Each item is resolved independently, so a bad item yields a failure in its own slot
		/// without failing the batch. Results keep the input order.
		/// </summary>
		private ServiceResult<GetDataTypeBatchResponseDto> GetDataTypeBatch(GetDataTypeBatchRequestDto request)
		{
			if (request.Items is null)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestMissingDataTypes());

			var results = request.Items.Select(item => GetDataType(item, request.Settings)).ToReadOnlyCollection();
			return ServiceResult.Success(new GetDataTypeBatchResponseDto { Results = results });
		}

		/// <summary>
		/// Flattens the request into a ReferenceIdDto, so only the Raw, Uri and Text forms are
		/// reachable here. The empty DataTypeSettings yields just the data type's name and alias.
		/// The empty RangeSettings has a null Format, so range endpoints come back as raw strings.
		/// </summary>
		private ServiceResult<GetReferenceResponseDto> GetReference(GetReferenceRequestDto request)
		{
			var referenceId = new ReferenceIdDto
			{
				Raw = request.Raw,
				Uri = request.Uri,
				DataType = request.DataTypeName is null ? null : new DataTypeIdDto { Name = request.DataTypeName },
				Text = request.Text,
				Language = request.Language,
			};

			var getResult = GetReference(referenceId, new ReferenceSettingsDto
			{
				DataTypeSettings = new DataTypeSettingsDto(),
				RenderedSettings = new RenderedReferenceSettingsDto
				{
					Language = request.Language,
					Style = request.Style,
					RichTextXmlField = request.RichTextXmlField,
				},
				RangeSettings = new ReferenceSettingsDto(),
			});

			return getResult.Map(x => new GetReferenceResponseDto { Reference = x });
		}

		/// <summary>
		/// Works like GetDataTypeBatch: per-item results in input order, and one item's failure
		/// never fails the others.
		/// </summary>
		private ServiceResult<GetReferenceBatchResponseDto> GetReferenceBatch(GetReferenceBatchRequestDto request)
		{
			if (request.Items is null)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestMissingDataTypes());

			var results = request.Items.Select(item => GetReference(item, request.Settings)).ToReadOnlyCollection();
			return ServiceResult.Success(new GetReferenceBatchResponseDto { Results = results });
		}

		/// <summary>
		/// Pairs Firsts and Seconds by index. The loop variables are not reset, so when one list is
		/// shorter its last reference is reused for the remaining indexes. Example: three firsts
		/// and one second compares every first with that single second. Any reference that fails to
		/// open fails the whole request.
		/// </summary>
		private ServiceResult<CompareReferencesResponseDto> CompareReferences(CompareReferencesRequestDto request)
		{
			if (request.Firsts is null || request.Firsts.Count == 0 || request.Seconds is null || request.Seconds.Count == 0)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestMissingReference());
			if (request.Settings is null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("settings"));

			var items = new List<ReferenceComparisonDto>();
			int count = Math.Max(request.Firsts.Count, request.Seconds.Count);
			DataTypeReference? firstReference = null;
			DataTypeReference? secondReference = null;
			for (int index = 0; index < count; index++)
			{
				if (index < request.Firsts.Count)
				{
					var firstResult = OpenReference(request.Firsts[index]);
					if (firstResult.IsFailure)
						return ServiceResult.Failure(firstResult.Error);
					firstReference = firstResult.Value;
				}

				if (index < request.Seconds.Count)
				{
					var secondResult = OpenReference(request.Seconds[index]);
					if (secondResult.IsFailure)
						return ServiceResult.Failure(secondResult.Error);
					secondReference = secondResult.Value;
				}

				// Both lists are non-empty, so index 0 sets both variables. This guard only
				// satisfies nullability.
				if (firstReference is null || secondReference is null)
					throw new InvalidOperationException();

				// When the data types differ, the second reference is converted to the first one's
				// data type. If no conversion exists, an item with every field null is added so
				// the output stays aligned with the input indexes.
				DataTypeReference? comparedReference = secondReference;
				if (firstReference.DataType != secondReference.DataType)
					comparedReference = DataTypeUtility.CanConvertTo(secondReference, firstReference.DataType) ? DataTypeUtility.ConvertToSingle(secondReference, firstReference.DataType) : null;

				var result = new ReferenceComparisonDto();
				if (comparedReference is null)
				{
					items.Add(result);
					continue;
				}
				if (request.Settings.IntersectsField == true)
					result.Intersects = firstReference.Intersects(comparedReference);
				if (request.Settings.NarrowField == true)
					result.Narrow = DataTypeUtility.NarrowlyIntersects(firstReference, comparedReference);
				// CompareToRange runs once and feeds all three flags, and it is skipped when none
				// of them is requested.
				if (request.Settings.IsEqualField == true || request.Settings.IsSubsetField == true || request.Settings.IsSupersetField == true)
				{
					var range = firstReference.CompareToRange(comparedReference);
					if (request.Settings.IsEqualField == true)
						result.IsEqual = range.IsEqual;
					if (request.Settings.IsSubsetField == true)
						result.IsSubset = range.IsSubset;
					if (request.Settings.IsSupersetField == true)
						result.IsSuperset = range.IsSuperset;
				}

				items.Add(result);
			}

			return ServiceResult.Success(new CompareReferencesResponseDto { Items = items.AsReadOnly() });
		}

		/// <summary>
		/// Target data types are resolved first, and any bad one fails the request. For each item,
		/// results follow the target order. A target equal to the item's own data type contributes
		/// the item itself, and targets it cannot convert to contribute nothing. ResultsField picks
		/// the error mode: when true, per-item failures land in Results and processing continues;
		/// otherwise the first bad item fails the request and the successes go in Items.
		/// </summary>
		private ServiceResult<ConvertReferencesResponseDto> ConvertReferences(ConvertReferencesRequestDto request)
		{
			var convertToDataTypes = new List<DataType>();
			foreach (var item in request.DataTypes.EmptyIfNull())
			{
				var dataTypeResult = OpenDataType(item);
				if (dataTypeResult.IsFailure)
					return ServiceResult.Failure(dataTypeResult.Error);
				convertToDataTypes.Add(dataTypeResult.Value);
			}

			var itemResults = new List<ServiceResult<ReadOnlyCollection<DataTypeReference>>>();
			bool returnResults = request.ResultsField == true;
			foreach (var item in request.Items.EmptyIfNull())
			{
				var referenceResult = OpenReference(item);
				if (referenceResult.IsFailure)
				{
					if (returnResults)
					{
						// AsFailure keeps the error but retypes the result to the collection type
						// used by itemResults.
						itemResults.Add(referenceResult.AsFailure());
						continue;
					}
					return ServiceResult.Failure(referenceResult.Error);
				}
				var reference = referenceResult.Value;

				var results = new List<DataTypeReference>();
				foreach (var dataType in convertToDataTypes)
				{
					if (dataType == reference.DataType)
						results.Add(reference);
					else if (reference.DataType.CanConvertReferencesTo(dataType))
						results.AddRange(DataTypeUtility.ConvertTo(reference, dataType));
				}
				itemResults.Add(ServiceResult.Success(results.AsReadOnly()));
			}

			return ServiceResult.Success(new ConvertReferencesResponseDto
			{
				Items = returnResults ? null : itemResults.Select(x => MapConvertedReference(x.Value, request.Settings)).ToReadOnlyCollection(),
				Results = returnResults ? itemResults.Select(x => x.Map(y => MapConvertedReference(y, request.Settings))).ToReadOnlyCollection() : null,
			});
		}

		/// <summary>
		/// Kind picks the parser entry point, with a null kind meaning Single. The collected
		/// references are then paged by Offset and Limit. A missing data type or one that cannot
		/// parse fails before any parsing is done.
		/// </summary>
		private ServiceResult<ParseReferencesResponseDto> ParseReferences(ParseReferencesRequestDto request)
		{
			string? text = request.Text;
			if (text is null)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestMissingText());

			var dataTypeResult = OpenDataType(request.DataType);
			if (dataTypeResult.IsFailure)
				return ServiceResult.Failure(dataTypeResult.Error);
			var dataType = dataTypeResult.Value;

			if (!dataType.CanParse)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestDataTypeParsingNotAvailable(dataType.Name));

			var info = GetFormatInfo(dataType, request.Language);
			var parsedReferences = new List<ParsedReference>();
			if (request.Kind == null || request.Kind == ParseReferencesKind.Single)
			{
				var parsedReference = info.ParseReference(request.Text);
				if (parsedReference != null)
					parsedReferences.Add(new ParsedReference(parsedReference, 0, text.Length));
			}
			else if (request.Kind == ParseReferencesKind.Multiple)
			{
				parsedReferences.AddRange(info.ParseReferences(request.Text));
			}
			else if (request.Kind == ParseReferencesKind.Detect)
			{
				parsedReferences.AddRange(info.DetectReferences(request.Text));
			}
			else if (request.Kind == ParseReferencesKind.Scan)
			{
				parsedReferences.AddRange(DataTypeUtility.ScanForReferences(dataType, info.Culture, request.Text));
			}
			else
			{
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestBadParseReferenceKind(request.Kind.Value));
			}

			// Offset below zero becomes 0, and Limit defaults to 100 and is clamped to 0..1000.
			// One extra item is taken to detect more results. Example: 250 parsed, offset 0, limit
			// 100 maps 101, so More is true and 100 are returned. With offset 200 only 50 remain,
			// so More stays null rather than false.
			var minLimit = 0;
			var maxLimit = 1000;
			var skip = Math.Max(0, request.Offset ?? 0);
			var limit = Math.Max(minLimit, Math.Min(maxLimit, request.Limit ?? 100));
			var items = parsedReferences.Skip(skip).Take(limit + 1).Select(x => MapParsedReference(x, request.Settings)).ToReadOnlyCollection();
			var more = items.Count > limit;
			return ServiceResult.Success(new ParseReferencesResponseDto
			{
				Items = more ? items.Take(limit).ToReadOnlyCollection() : items,
				More = more ? (bool?) true : null,
			});
		}

		/// <summary>
		/// Every item is opened first, and any failure fails the request. The optional steps then
		/// run in a fixed order: convert, sort, merge. Sorting before merging lets references of
		/// one data type that were apart in the input become adjacent, so they can merge.
		/// </summary>
		private ServiceResult<TransformReferencesResponseDto> TransformReferences(TransformReferencesRequestDto request)
		{
			var references = new List<DataTypeReference>();
			foreach (var item in request.Items.EmptyIfNull())
			{
				var referenceResult = OpenReference(item);
				if (referenceResult.IsFailure)
					return ServiceResult.Failure(referenceResult.Error);
				references.Add(referenceResult.Value);
			}

			if (request.ConvertTo is not null)
			{
				var dataTypeResult = OpenDataType(request.ConvertTo);
				if (dataTypeResult.IsFailure)
					return ServiceResult.Failure(dataTypeResult.Error);
				var dataType = dataTypeResult.Value;

				// Conversion works on consecutive runs of one data type, so each run is converted
				// as a batch. Runs whose data type cannot convert to the target are dropped, and
				// runs already of that type pass through unchanged.
				references = references.GroupConsecutiveBy(x => x.DataType)
					.Where(g => g.Key == dataType || g.Key.CanConvertReferencesTo(dataType))
					.SelectMany(g => g.Key == dataType ? g.AsEnumerable() : g.Key.ConvertReferencesTo(dataType, g))
					.ToList();
			}

			if (request.Sort == true)
				references = references.GroupBy(x => x.DataType).OrderBy(g => g.Key.Name).SelectMany(g => g.Key.SortReferences(g)).ToList();

			if (request.Merge == true)
				references = references.GroupConsecutiveBy(x => x.DataType).SelectMany(g => g.Key.MergeReferences(g)).ToList();

			return ServiceResult.Success(new TransformReferencesResponseDto
			{
				Items = references.Select(x => MapReference(x, request.Settings)).ToReadOnlyCollection(),
				Rendered = request.RenderedSettings == null ? null : MapRenderedReferences(references, request.RenderedSettings),
			});
		}

		/// <summary>
		/// The walk starts either from a reference (Item) or from a whole Bible data type
		/// (DataType). If both are set, DataType wins because the first branch requires DataType to
		/// be null. The kinds come from Kinds, with Kind appended last. Every kind but the last is
		/// applied as one step whose first reference becomes the new start. Only the last kind is
		/// enumerated in full and paged.
		/// </summary>
		private ServiceResult<GetNearbyBibleReferencesResponseDto> GetNearbyBibleReferences(GetNearbyBibleReferencesRequestDto request)
		{
			BibleReference? firstReference = null;
			BibleDataType? currentDataType = null;
			if (request.Item != null && request.DataType == null)
			{
				var firstReferenceResult = OpenReference(request.Item);
				if (firstReferenceResult.IsFailure)
					return ServiceResult.Failure(firstReferenceResult.Error);
				firstReference = firstReferenceResult.Value as BibleReference;
				if (firstReference is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestNotBibleReference());
			}
			else if (request.DataType != null)
			{
				var dataTypeResult = OpenDataType(request.DataType);
				if (dataTypeResult.IsFailure)
					return ServiceResult.Failure(dataTypeResult.Error);
				currentDataType = dataTypeResult.Value as BibleDataType;
				if (currentDataType is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestNotBibleDataType());
			}
			else
			{
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Exactly one of 'item' and 'dataType' must be specified."));
			}

			// Kind is added after the Kinds list, so it acts as the final, paged strategy.
			var kinds = (request.Kinds.EmptyIfNull()).ToList();
			if (request.Kind != null)
				kinds.Add(request.Kind.Value);
			if (kinds.Count == 0)
				return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestMissingNearbyBibleReferenceKind());

			NearbyBibleReferenceStrategy? nearbyReferenceStrategy = null;
			// An unknown kind fails the request even if it appears after valid ones.
			foreach (var kind in kinds)
			{
				if (nearbyReferenceStrategy != null)
				{
					// The previous strategy's first reference becomes the start, and the data type
					// is cleared so later walks continue from that reference. If a step finds
					// nothing, both are null and the final enumeration is empty. Example: Chapter
					// then Verse takes the Chapter strategy's FirstChapter result, then walks from
					// its FirstVerse through its LastVerse via NextVerse.
					firstReference = EnumerateReferences(firstReference, currentDataType, nearbyReferenceStrategy).FirstOrDefault();
					currentDataType = null;
				}
				nearbyReferenceStrategy = s_nearbyBibleReferenceStrategies.GetValueOrDefault(kind);
				if (nearbyReferenceStrategy is null)
					return ServiceResult.Failure(DataTypesApiServiceErrors.CreateInvalidRequestBadNearbyBibleReferenceKind(kind));
			}

			var minLimit = 0;
			var maxLimit = 1000;
			// Limit defaults to 100 and is clamped to 0..1000, and a negative Skip becomes 0.
			int limit = Math.Max(minLimit, Math.Min(maxLimit, request.Limit ?? 100));
			bool includeTotal = request.TotalField == true;
			// Next holds a raw reference string returned by an earlier page. The walk skips ahead
			// until it reaches that reference, so the new page starts with it. If it never
			// appears, SkipWhile consumes everything and the page is empty.
			var firstNextReference = request.Next == null ? null : DataTypeUtility.TryLoadReference(request.Next);
			int skip = Math.Max(0, request.Skip ?? 0);

			var items = new List<ReferenceDto>();
			string? next = null;
			int count = 0;
			var references = EnumerateReferences(firstReference, currentDataType, nearbyReferenceStrategy!);
			if (firstNextReference is not null)
				references = references.SkipWhile(x => (DataTypeReference) x != firstNextReference);
			if (skip != 0)
				references = references.Skip(skip);
			// The first limit references are mapped. The one at index limit becomes Next, and the
			// loop stops there unless a total was requested, in which case it keeps counting to
			// the end. Example: limit 2, five references and TotalField true gives two items, Next
			// set to the third, and Total 5. Total counts only what remains after Next and Skip.
			foreach (var reference in references)
			{
				if (count < limit)
				{
					items.Add(MapReference(reference, request.Settings)!);
				}
				else if (count == limit)
				{
					next = reference.SaveToString();
					if (!includeTotal)
						break;
				}
				count++;
			}

			return ServiceResult.Success(new GetNearbyBibleReferencesResponseDto
			{
				Items = items.AsReadOnly(),
				More = next is object,
				Total = includeTotal ? count : (int?) null,
				Next = next,
			});
		}

		/// <summary>
		/// Chooses the reference-based or the data-type-based start and end functions from the
		/// strategy. Strategies without a root start, such as Parent or NextVerse, give an empty
		/// walk from a data type because the start is null. Range strategies have no GetNext, so
		/// their walk yields only the single range.
		/// </summary>
		private static IEnumerable<BibleReference> EnumerateReferences(BibleReference? reference, BibleDataType? dataType, NearbyBibleReferenceStrategy strategy)
		{
			if (reference != null)
				return EnumerateReferences(strategy.GetFirst?.Invoke(reference), strategy.GetLast?.Invoke(reference), strategy.GetNext!);
			if (dataType != null)
				return EnumerateReferences(strategy.GetRootFirst?.Invoke(dataType), strategy.GetRootLast?.Invoke(dataType), strategy.GetNext!);
			return Array.Empty<BibleReference>();
		}

		/// <summary>
		/// MapDataType returns null only for a null data type, and a successful open supplies one,
		/// which justifies the null-forgiving operator.
		/// </summary>
		private ServiceResult<DataTypeDto> GetDataType(DataTypeIdDto request, DataTypeSettingsDto settings)
		{
			var dataTypeResult = OpenDataType(request);
			if (dataTypeResult.IsFailure)
				return ServiceResult.Failure(dataTypeResult.Error);

			return ServiceResult.Success(MapDataType(dataTypeResult.Value, settings))!;
		}

		/// <summary>
		/// Same shape as the data type overload: open failures pass through unchanged, and a
		/// successful open maps to a non-null DTO.
		/// </summary>
		private ServiceResult<ReferenceDto> GetReference(ReferenceIdDto request, ReferenceSettingsDto settings)
		{
			var referenceResult = OpenReference(request);
			if (referenceResult.IsFailure)
				return ServiceResult.Failure(referenceResult.Error);

			return ServiceResult.Success(MapReference(referenceResult.Value, settings))!;
		}

		/// <summary>
		/// Produces either plain text or rich text, never both: a true RichTextXmlField yields only
		/// RichTextXml. AbbreviatedTitle falls back to the full title when the abbreviation is
		/// empty. Alias is wrapped in a single run for rich text. An unrecognized style leaves both
		/// outputs null, and the language is reported only when LanguageField is true.
		/// </summary>
		private static RenderedDataTypeDto? GetRenderedDataType(DataType dataType, RenderedDataTypeSettingsDto settings)
		{
			settings ??= new RenderedDataTypeSettingsDto();
			var info = GetFormatInfo(dataType, settings.Language);

			bool richText = settings.RichTextXmlField == true;
			bool text = !richText;
			string? textResult = null;
			ReadOnlyCollection<RichTextElement>? richTextResult = null;
			if (settings.Style == null || settings.Style == RenderedDataTypeStyle.Title)
			{
				textResult = text ? info.Title : null;
				richTextResult = richText ? info.RichTextTitle : null;
			}
			else if (settings.Style == RenderedDataTypeStyle.AbbreviatedTitle)
			{
				if (text)
				{
					textResult = info.AbbreviatedTitle;
					if (string.IsNullOrEmpty(textResult))
						textResult = info.Title;
				}
				if (richText)
				{
					richTextResult = info.RichTextAbbreviatedTitle;
					if (richTextResult.IsNullOrEmpty())
						richTextResult = info.RichTextTitle;
				}
			}
			else if (settings.Style == RenderedDataTypeStyle.Alias)
			{
				textResult = text ? info.PrimaryAlias : null;
				richTextResult = richText ? new RichTextElement[] { new RichTextRun { Text = info.PrimaryAlias } }.CreateReadOnlyCollection() : null;
			}

			return new RenderedDataTypeDto
			{
				Text = textResult,
				RichTextXml = richTextResult != null ? ConvertRichText(richTextResult) : null,
				Language = settings.LanguageField == true ? info.Culture.LanguageName.ToString() : null,
			};
		}

		private static ReadOnlyCollection<DataTypeTrait> GetDataTypeTraits(DataType dataType)
		{
			var traits = new HashSet<DataTypeTrait>();

			if (dataType.IsGeneric)
				traits.Add(DataTypeTrait.Generic);
			if (dataType.IsHidden)
				traits.Add(DataTypeTrait.Hidden);
			if (dataType.IsVersified)
				traits.Add(DataTypeTrait.Versified);
			if (dataType.CanParse)
				traits.Add(DataTypeTrait.CanParse);

			if (dataType is IRangedDataType)
				traits.Add(DataTypeTrait.Ranged);
			if (dataType is BibleDataType)
				traits.Add(DataTypeTrait.Bible);
			if (dataType is MorphDataType)
				traits.Add(DataTypeTrait.Morph);
			if (dataType is StringDataTypeBase)
				traits.Add(DataTypeTrait.String);

			// Traits are sorted by enum name with ordinal comparison, so their order does not
			// depend on the order they were added.
			return traits.OrderBy(x => x.ToString(), StringComparer.Ordinal).ToReadOnlyCollection();
		}

		/// <summary>
		/// An unrecognized style maps to null, which leaves both Text and RichTextXml null. The
		/// context, when given, is resolved to a reference or data type and passed to the renderer.
		/// </summary>
		private RenderedReferenceDto? MapRenderedReference(DataTypeReference reference, RenderedReferenceSettingsDto settings)
		{
			settings ??= new RenderedReferenceSettingsDto();
			var info = GetFormatInfo(reference.DataType, settings.Language);
			var style = GetReferenceStyle(settings.Style);
			var context = GetReferenceContext(settings.Context);

			return new RenderedReferenceDto
			{
				Text = settings.RichTextXmlField != true && style != null ? info.RenderReference(reference, style.Value, context) : null,
				RichTextXml = settings.RichTextXmlField == true && style != null ? ConvertRichText(info.RenderRichTextReference(reference, style.Value, context)) : null,
				Language = settings.LanguageField == true ? info.Culture.LanguageName.ToString() : null,
			};
		}

		/// <summary>
		/// Returns null for an empty list. Consecutive references of one data type are rendered
		/// together with that data type's format info. Between runs, the previous run's
		/// MultiRenderDelimiter is inserted. Example: A1, A2, B1 renders as render(A1, A2), then
		/// A's delimiter, then render(B1).
		/// </summary>
		private RenderedReferenceDto? MapRenderedReferences(IReadOnlyList<DataTypeReference> references, RenderedReferenceSettingsDto settings)
		{
			if (references.Count == 0)
				return null;

			settings ??= new RenderedReferenceSettingsDto();
			string? text = null;
			string? richTextXml = null;

			var style = GetReferenceStyle(settings.Style);
			if (style != null)
			{
				var context = GetReferenceContext(settings.Context);
				// groups is a lazy query, but only one of the two branches below enumerates it.
				var groups = references.GroupConsecutiveBy(x => x.DataType)
					.Select(x => (FormatInfo: GetFormatInfo(x.Key, settings.Language), References: x.ToList()));
				(DataTypeFormatInfo FormatInfo, List<DataTypeReference> References)? previous = null;

				if (settings.RichTextXmlField == true)
				{
					var richTextElements = new List<RichTextElement>();
					foreach (var group in groups)
					{
						if (previous != null)
							richTextElements.Add(new RichTextRun { Text = previous.Value.FormatInfo.MultiRenderDelimiter });

						richTextElements.AddRange(group.FormatInfo.RenderRichTextReferences(group.References, style.Value, context));
						previous = group;
					}
					richTextXml = ConvertRichText(richTextElements);
				}
				else
				{
					var builder = new StringBuilder();
					foreach (var group in groups)
					{
						if (previous != null)
							builder.Append(previous.Value.FormatInfo.MultiRenderDelimiter);
						builder.Append(group.FormatInfo.RenderReferences(group.References, style.Value, context));
						previous = group;
					}
					text = builder.ToString();
				}
			}

			return new RenderedReferenceDto
			{
				Text = text,
				RichTextXml = richTextXml,
			};
		}

		/// <summary>
		/// Splits a point's raw string on dots, mirroring the layout OpenBibleReference builds.
		/// Index 1 is the book number, and later indexes are chapter, verse and verse part, kept as
		/// strings and left null when absent. Example: "name.5.3.2" gives Book 5, Chapter "3",
		/// Verse "2" and no VersePart.
		/// </summary>
		private static BibleReferenceDto? MapBibleReference(BibleReference? bibleReference)
		{
			BibleReferencePointDto mapBibleReferencePoint(BibleReferencePoint bibleReferencePoint)
			{
				string[] parts = bibleReferencePoint.SaveToString().Split(new char[] { '.' });
				return new BibleReferencePointDto
				{
					Book = InvariantConvert.ParseInt32(parts[1]),
					Chapter = parts.Length > 2 ? parts[2] : null,
					Verse = parts.Length > 3 ? parts[3] : null,
					VersePart = parts.Length > 4 ? parts[4] : null,
				};
			}

			if (bibleReference is null)
				return null;

			if (bibleReference.IsRange)
			{
				return new BibleReferenceDto
				{
					Point = mapBibleReferencePoint(bibleReference.StartPoint),
					EndPoint = mapBibleReferencePoint(bibleReference.EndPoint),
				};
			}
			else
			{
				return new BibleReferenceDto
				{
					Point = mapBibleReferencePoint(bibleReference.StartPoint),
				};
			}

		}

		/// <summary>
		/// Builds a raw string of the data type name, then ".book", then optional ".chapter",
		/// ".verse" and ".versePart", where each part is written only when the one before it is
		/// present. An end point is appended after "-" starting from its book, and is dropped when
		/// its book is missing. Example: book 1, chapter "2", verse "3" through book 1, chapter
		/// "2", verse "5" gives "name.1.2.3-1.2.5".
		/// </summary>
		private ServiceResult<BibleReference> OpenBibleReference(BibleDataType bibleDataType, BibleReferenceDto bibleReferenceDto)
		{
			var raw = new StringBuilder(bibleDataType.Name);
			var point = bibleReferenceDto.Point;
			if (point == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Bible reference missing 'point'."));
			var book = point.Book;
			if (book == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Bible reference point missing 'book'."));
			raw.Append("." + InvariantConvert.ToInvariantString(book.Value));
			if (point.Chapter != null)
			{
				raw.Append("." + point.Chapter);
				if (point.Verse != null)
				{
					raw.Append("." + point.Verse);
					if (point.VersePart != null)
					{
						raw.Append("." + point.VersePart);
					}
				}
			}
			var endPoint = bibleReferenceDto.EndPoint;
			if (endPoint != null)
			{
				if (endPoint.Book != null)
				{
					raw.Append("-" + InvariantConvert.ToInvariantString(endPoint.Book.Value));
					if (endPoint.Chapter != null)
					{
						raw.Append("." + endPoint.Chapter);
						if (endPoint.Verse != null)
						{
							raw.Append("." + endPoint.Verse);
							if (endPoint.VersePart != null)
							{
								raw.Append("." + endPoint.VersePart);
							}
						}
					}
				}
			}
			var rawString = raw.ToString();
			// The built string goes through the ordinary raw loader. A string that fails to load,
			// or that loads as something other than a Bible reference, becomes a not-found error
			// showing the string.
			var bibleReference = DataTypeUtility.TryLoadReference(rawString) as BibleReference;
			if (bibleReference == null)
				return ServiceResult.Failure(ServiceErrors.CreateNotFound("Bible reference not found (" + rawString + ")."));
			return ServiceResult.Success(bibleReference);
		}

		/// <summary>
		/// Only IsFunctionWord is filled, and only when requested. It is derived from the part of
		/// speech.
		/// </summary>
		private static MorphReferenceDto? MapMorphReference(MorphReference? morphReference, MorphReferenceSettingsDto settings)
		{
			return morphReference is not null ? new MorphReferenceDto
			{
				IsFunctionWord = settings.IsFunctionWordField == true ? MorphReferenceUtility.IsCommonFunctionWordPartOfSpeech(morphReference.PartOfSpeech) : (bool?) null,
			} : null;
		}

		/// <summary>
		/// An empty homograph is reported as null, so clients see a single "absent" value.
		/// </summary>
		private static LemmaReferenceDto? MapLemmaReference(LemmaReference? lemmaReference)
		{
			return lemmaReference is not null ? new LemmaReferenceDto
			{
				Analysis = lemmaReference.Analysis,
				Language = lemmaReference.Language.ToString(),
				Text = lemmaReference.Text,
				Homograph = string.IsNullOrEmpty(lemmaReference.Homograph) ? null : lemmaReference.Homograph,
			} : null;
		}

		/// <summary>
		/// Returns null for non-range references. A range is split into its endpoints, each mapped
		/// with the range settings rather than the parent's settings.
		/// </summary>
		private ReferenceRangeDto? MapReferenceRange(DataTypeReference reference, ReferenceSettingsDto settings)
		{
			if (reference is null || !reference.IsRange)
				return null;

			reference.SplitRange(out var startReference, out var endReference);
			return new ReferenceRangeDto
			{
				Start = MapReference(startReference, settings),
				End = MapReference(endReference, settings),
			};
		}

		/// <summary>
		/// A null style means Long. An unrecognized value returns null, which the renderers treat
		/// as "render nothing".
		/// </summary>
		private static DataTypeRenderStyle? GetReferenceStyle(RenderedReferenceStyle? style)
		{
			if (style == null || style == RenderedReferenceStyle.Long)
				return DataTypeRenderStyle.Long;
			else if (style == RenderedReferenceStyle.Medium)
				return DataTypeRenderStyle.Medium;
			else if (style == RenderedReferenceStyle.Short)
				return DataTypeRenderStyle.Short;
			else if (style == RenderedReferenceStyle.Display)
				return DataTypeRenderStyle.Display;
			return null;
		}

		/// <summary>
		/// A context reference takes precedence over a context data type. If resolution fails, the
		/// context silently becomes null instead of failing the request.
		/// </summary>
		private object? GetReferenceContext(ReferenceContextDto? context)
		{
			if (context is null)
				return null;
			else if (context.Reference is not null)
				return OpenReference(context.Reference).GetValueOrDefault();
			else if (context.DataType is not null)
				return OpenDataType(context.DataType).GetValueOrDefault();
			return null;
		}
		
		private static DataTypeFormatInfo GetFormatInfo(DataType dataType, string? language)
		{
			// A null or empty language uses en-US, and so does a tag that LanguageName.TryCreate
			// rejects.
			return dataType.GetFormatInfo(Culture.Create(LanguageName.TryCreate(string.IsNullOrEmpty(language) ? "en-US" : language) ?? new LanguageName("en-US")));
		}

		private static string ConvertRichText(IEnumerable<RichTextElement> richText)
		{
			return DigitalLibraryRichText.Serializer.WriteRichTextToXml(richText);
		}

		/// <summary>
		/// Yields the start, then follows getNext until it returns null. When an end is given, the
		/// walk stops right after yielding it. A null getNext ends the walk after the first item.
		/// If the end is never reached, the walk runs until getNext returns null.
		/// </summary>
		private static IEnumerable<T> EnumerateReferences<T>(T? reference, T? endReference, Func<T, T> getNext)
			where T : DataTypeReference
		{
			bool hasEnd = endReference is not null;
			while (reference is not null)
			{
				yield return reference;
				if (hasEnd && reference == endReference)
					yield break;
				reference = getNext?.Invoke(reference);
			}
		}

		/// <summary>
		/// The blank data type settings produce only name and alias. The reference default asks for
		/// the raw string.
		/// </summary>
		private static readonly DataTypeSettingsDto s_defaultDataTypeSettings = new();
		private static readonly ReferenceSettingsDto s_defaultReferenceSettings = new() { Format = ReferenceFormat.Raw };
		/// <summary>
		/// Names of unknown data types whose load failures have already been logged. The seeded
		/// entry keeps that name from ever being logged. A concurrent dictionary keeps TryAdd
		/// atomic when requests overlap.
		/// </summary>
		private static readonly ConcurrentDictionary<string, bool> s_ignoredMissingDataTypeNames = new() { ["bible+xyzzy"] = true };

		/// <summary>
		/// Runs the handler synchronously and returns an already completed task. A null request
		/// throws instead of producing a failure result.
		/// </summary>
		private Task<ServiceResult<TResponse>> CreateServiceMethodTask<TRequest, TResponse>(Func<TRequest, ServiceResult<TResponse>> func, TRequest request)
			where TRequest : ServiceDto
			where TResponse : ServiceDto
		{
			if (request is null)
				throw new ArgumentNullException(nameof(request));

			return Task.FromResult(func(request));
		}

		private Logger Log { get; }

		/// <summary>
		/// Maps each walk kind to its functions. Verse, Chapter and Book walk forward from first to
		/// last. The End kinds walk the same span backward. The Range kinds yield one range
		/// reference. The Next and Previous kinds start one step away and continue until none is
		/// left, and Parent climbs through parents.
		/// </summary>
		private static readonly ReadOnlyDictionary<NearbyBibleReferenceKind, NearbyBibleReferenceStrategy> s_nearbyBibleReferenceStrategies = new Dictionary<NearbyBibleReferenceKind, NearbyBibleReferenceStrategy>
		{
			[NearbyBibleReferenceKind.Parent] = new()
			{
				GetFirst = x => x.Parent,
				GetNext = x => x.Parent,
			},
			[NearbyBibleReferenceKind.Verse] = new()
			{
				GetFirst = x => x.FirstVerse,
				GetLast = x => x.LastVerse,
				GetNext = x => x.NextVerse,
				GetRootFirst = x => x.FirstBook.FirstVerse,
				GetRootLast = x => x.LastBook.LastVerse,
			},
			[NearbyBibleReferenceKind.EndVerse] = new()
			{
				GetFirst = x => x.LastVerse,
				GetLast = x => x.FirstVerse,
				GetNext = x => x.PreviousVerse,
				GetRootFirst = x => x.LastBook.LastVerse,
				GetRootLast = x => x.FirstBook.FirstVerse,
			},
			[NearbyBibleReferenceKind.VerseRange] = new()
			{
				GetFirst = x => x.DataType.CreateReferenceRange(x.FirstVerse, x.LastVerse),
				GetRootFirst = x => x.CreateReferenceRange(x.FirstBook.FirstVerse, x.LastBook.LastVerse),
			},
			[NearbyBibleReferenceKind.NextVerse] = new()
			{
				GetFirst = x => x.NextVerse,
				GetNext = x => x.NextVerse,
			},
			[NearbyBibleReferenceKind.PreviousVerse] = new()
			{
				GetFirst = x => x.PreviousVerse,
				GetNext = x => x.PreviousVerse,
			},
			[NearbyBibleReferenceKind.Chapter] = new()
			{
				GetFirst = x => x.FirstChapter,
				GetLast = x => x.LastChapter,
				GetNext = x => x.NextChapter,
				GetRootFirst = x => x.FirstBook.FirstChapter,
				GetRootLast = x => x.LastBook.LastChapter,
			},
			[NearbyBibleReferenceKind.EndChapter] = new()
			{
				GetFirst = x => x.LastChapter,
				GetLast = x => x.FirstChapter,
				GetNext = x => x.PreviousChapter,
				GetRootFirst = x => x.LastBook.LastChapter,
				GetRootLast = x => x.FirstBook.FirstChapter,
			},
			[NearbyBibleReferenceKind.ChapterRange] = new()
			{
				GetFirst = x => x.DataType.CreateReferenceRange(x.FirstChapter, x.LastChapter),
				GetRootFirst = x => x.CreateReferenceRange(x.FirstBook.FirstChapter, x.LastBook.LastChapter),
			},
			[NearbyBibleReferenceKind.NextChapter] = new()
			{
				GetFirst = x => x.NextChapter,
				GetNext = x => x.NextChapter,
			},
			[NearbyBibleReferenceKind.PreviousChapter] = new()
			{
				GetFirst = x => x.PreviousChapter,
				GetNext = x => x.PreviousChapter,
			},
			[NearbyBibleReferenceKind.Book] = new()
			{
				GetFirst = x => x.FirstBook,
				GetLast = x => x.LastBook,
				GetNext = x => x.NextBook,
				GetRootFirst = x => x.FirstBook,
				GetRootLast = x => x.LastBook,
			},
			[NearbyBibleReferenceKind.EndBook] = new()
			{
				GetFirst = x => x.LastBook,
				GetLast = x => x.FirstBook,
				GetNext = x => x.PreviousBook,
				GetRootFirst = x => x.LastBook,
				GetRootLast = x => x.FirstBook,
			},
			[NearbyBibleReferenceKind.BookRange] = new()
			{
				GetFirst = x => x.DataType.CreateReferenceRange(x.FirstBook, x.LastBook),
				GetRootFirst = x => x.CreateReferenceRange(x.FirstBook, x.LastBook),
			},
			[NearbyBibleReferenceKind.NextBook] = new()
			{
				GetFirst = x => x.NextBook,
				GetNext = x => x.NextBook,
			},
			[NearbyBibleReferenceKind.PreviousBook] = new()
			{
				GetFirst = x => x.PreviousBook,
				GetNext = x => x.PreviousBook,
			},
		}.AsReadOnly();

		/// <summary>
		/// Describes one walk. GetFirst and GetLast give the start and optional end for a
		/// reference, and GetRootFirst and GetRootLast give them for a whole data type. GetNext
		/// steps forward. Any missing function shortens the walk as EnumerateReferences describes.
		/// </summary>
		private sealed class NearbyBibleReferenceStrategy
		{
			public Func<BibleReference, BibleReference>? GetFirst { get; set; }
			public Func<BibleReference, BibleReference>? GetLast { get; set; }
			public Func<BibleReference, BibleReference>? GetNext { get; set; }
			public Func<BibleDataType, BibleReference>? GetRootFirst { get; set; }
			public Func<BibleDataType, BibleReference>? GetRootLast { get; set; }
		}
	}
}
