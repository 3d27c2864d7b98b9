using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Utility methods for NotesApi.
	/// </summary>
	public static class NotesApiUtility
	{
		/// <summary>
		/// The maximum length of a notebook title.
		/// </summary>
		public const int MaxNotebookTitleLength = 1024;

		/// <summary>
		/// The maximum length of a resource ID.
		/// </summary>
		public const int MaxResourceIdLength = 48;

		/// <summary>
		/// The maximum length of a workflow template ID.
		/// </summary>
		public const int MaxWorkflowTemplateIdLength = 48;

		/// <summary>
		/// The maximum length of a style name.
		/// </summary>
		public const int MaxStyleNameLength = 191;

		/// <summary>
		/// The maximum length of a note markup style name.
		/// </summary>
		public const int MaxMarkupStyleLength = 180;

		/// <summary>
		/// The maximum length of a workflow key.
		/// </summary>
		public const int MaxWorkflowKeyLength = 191;

		/// <summary>
		/// The maximum length of a guide section.
		/// </summary>
		public const int MaxGuideSectionLength = 50;

		/// <summary>
		/// The maximum length of an input ID.
		/// </summary>
		public const int MaxInputIdLength = 191;

		/// <summary>
		/// The maximum length of a plain text tag.
		/// </summary>
		public const int MaxPlainTextTagLength = 100;

		/// <summary>
		/// The maximum length of a language name.
		/// </summary>
		public const int MaxLanguageNameLength = 10;

		/// <summary>
		/// The API schema version number.
		/// </summary>
		public const int ApiSchema = 6;

		/// <summary>
		/// Valid regex pattern for a server identifier.
		/// </summary>
		public const string ServerIdRegexPattern = "^[0-9a-z-]{1,50}$";

		/// <summary>
		/// Valid regex pattern for a client identifier.
		/// </summary>
		public const string ClientIdRegexPattern = "^[0-9a-z-]{1,50}$";

		/// <summary>
		/// Valid regex pattern for an external identifier.
		/// </summary>
		public const string ExternalIdRegexPattern = "^[0-9a-f]{32}$";

		/// <summary>
		/// Valid regex pattern for an entity revision token.
		/// </summary>
		public const string RevisionTokenRegexPattern = "^[!-~]{1,50}$";

		/// <summary>
		/// Valid regex pattern for an import ID.
		/// </summary>
		public const string ImportIdRegexPattern = "^[!-~]{1,100}$";

		/// <summary>
		/// Valid regex pattern for an account ID.
		/// </summary>
		public const string AccountIdRegexPattern = "^[1-9][0-9]{0,9}$";

		/// <summary>
		/// Extra property key for note anchor workflow value.
		/// </summary>
		public const string AnchorWorkflowExtraPropertiesKey = "workflow";

		/// <summary>
		/// Extra property key for note/notebook role value.
		/// </summary>
		public const string RoleExtraPropertiesKey = "role";

		/// <summary>
		/// Extra property key for note indicator value.
		/// </summary>
		public const string IndicatorExtraPropertiesKey = "indicator";

		/// <summary>
		/// Extra property key for note anchor guide value.
		/// </summary>
		public const string AnchorGuideExtraPropertiesKey = "guide";

		/// <summary>
		/// Extra property key for note kind value.
		/// </summary>
		public const string IsResponseNoteKindExtraPropertiesKey = "isResponseNoteKind";

		/// <summary>
		/// Extra property key for note anchor text range input ID.
		/// </summary>
		public const string AnchorInputIdExtraPropertiesKey = "inputId";

		/// <summary>
		/// Returns true if the specified server identifier is valid.
		/// </summary>
		public static bool IsValidServerId(string? serverId) => serverId != null && s_serverIdRegex.IsMatch(serverId);

		/// <summary>
		/// Returns true if the specified client identifier is valid.
		/// </summary>
		public static bool IsValidClientId(string? clientId) => clientId != null && s_clientIdRegex.IsMatch(clientId);

		/// <summary>
		/// Returns true if the specified schema is valid.
		/// </summary>
		public static bool IsValidSchema(int schema) => schema > 0 && schema <= ApiSchema;

		/// <summary>
		/// Returns true if the specified external identifier is valid.
		/// </summary>
		public static bool IsValidExternalId(string? externalId) => externalId != null && s_externalIdRegex.IsMatch(externalId);

		/// <summary>
		/// Returns true if the specified revision token is valid.
		/// </summary>
		public static bool IsValidRevisionToken(string? revision) => revision != null && s_revisionTokenRegex.IsMatch(revision);

		/// <summary>
		/// Returns true if the specified import ID is valid.
		/// </summary>
		public static bool IsValidImportId(string? importId) => importId != null && s_importIdRegex.IsMatch(importId);

		/// <summary>
		/// Returns true if the specified string is a valid timestamp.
		/// </summary>
		public static bool IsValidDateTime(string? dateTime)
		{
			// Null text and unparseable text both yield null here, so either one makes the method
			// return false. Years are limited to 1000 through 2999, so a four-digit year that
			// parses still fails outside that range.
			var value = dateTime != null ? TryParseDateTime(dateTime) : default;
			return value != null && value.Value.Year >= 1000 && value.Value.Year <= 2999;
		}

		/// <summary>
		/// Returns true if the specified account ID is valid.
		/// </summary>
		public static bool IsValidAccountId(string? accountId) => accountId != null && s_accountIdRegex.IsMatch(accountId);

		/// <summary>
		/// Returns true if the specified account ID is valid.
		/// </summary>
		public static bool IsValidAccountId(int? accountId) => accountId > 0;

		/// <summary>
		/// Returns true if the specified account ID is valid.
		/// </summary>
		public static bool IsValidAccountId(int accountId) => accountId > 0;

		/// <summary>
		/// Parses the specified string as a UTC DateTime value.
		/// </summary>
		public static DateTime? TryParseDateTime(string? text)
		{
			// The string is read as UTC, and DateTimeStyles.AdjustToUniversal keeps the result's
			// Kind at Utc. That lets the value go back through RenderDateTime without throwing.
			// The trailing 'Z' is a quoted literal, so a string with an offset such as +02:00 does
			// not match and yields null.
			return text != null && DateTime.TryParseExact(text, c_dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var dateTime) ? (DateTime?) dateTime : null;
		}

		/// <summary>
		/// Parses the specified string as a UTC DateTime value.
		/// </summary>
		public static DateTime ParseDateTime(string text)
		{
			// This is the throwing form of TryParseDateTime. Null text goes through the same path
			// and produces a FormatException, not an ArgumentNullException.
			var result = TryParseDateTime(text);
			if (result == null)
				throw new FormatException("Invalid date/time: " + text);
			return result.Value;
		}

		/// <summary>
		/// Renders the specified DateTime value as a UTC string.
		/// </summary>
		public static string RenderDateTime(DateTime dateTime)
		{
			// Local and Unspecified values are rejected rather than converted, because the format
			// prints a literal 'Z'. Rendering a non-UTC value would label local clock time as UTC.
			if (dateTime.Kind != DateTimeKind.Utc)
				throw new InvalidOperationException("DateTime must be UTC.");

			// The invariant culture keeps the separators and digits fixed, so the output always
			// parses back through TryParseDateTime. For example, 2020-03-04 05:06:07 UTC renders
			// as "2020-03-04T05:06:07Z".
			return dateTime.ToString(c_dateTimeFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Renders the specified DateTime value as a UTC string.
		/// </summary>
		public static string? RenderDateTime(DateTime? dateTime) => dateTime == null ? null : RenderDateTime(dateTime.Value);

		/// <summary>
		/// Parses the modified time.
		/// </summary>
		public static DateTime? TryGetModified(this SyncDataDto data) => TryParseDateTime(data.Modified);

		/// <summary>
		/// Sets the modified time.
		/// </summary>
		public static SyncDataDto SetModified(this SyncDataDto data, DateTime dateTime)
		{
			// This throws InvalidOperationException unless dateTime is UTC. It returns the same
			// instance so calls can be chained.
			data.Modified = RenderDateTime(dateTime);
			return data;
		}

		/// <summary>
		/// Fallback value for indicator.
		/// </summary>
		public static readonly NoteIndicator NoteIndicatorFallback = NoteIndicator.Box;

		/// <summary>
		/// Fallback value for kind.
		/// </summary>
		public static readonly NoteKind NoteKindFallback = NoteKind.Note;

		/// <summary>
		/// Maps the note kind ID to a kind.
		/// </summary>
		[Obsolete("NoteKindId is deprecated.")]
		public static NoteKind MapNoteKind(NoteKindId kindId)
		{
			switch (kindId)
			{
			case NoteKindId.Note: return NoteKind.Note;
			case NoteKindId.Highlight: return NoteKind.Highlight;
			case NoteKindId.Clipping: return NoteKind.Clipping;
			case NoteKindId.Response: return NoteKind.Response;
			default: throw new ArgumentOutOfRangeException(nameof(kindId), kindId, null);
			}
		}

		/// <summary>
		/// Maps the kind to a note kind ID.
		/// </summary>
		[Obsolete("NoteKindId is deprecated.")]
		public static NoteKindId MapNoteKind(NoteKind kind)
		{
			if (kind == NoteKind.Note)
				return NoteKindId.Note;
			if (kind == NoteKind.Highlight)
				return NoteKindId.Highlight;
			if (kind == NoteKind.Clipping)
				return NoteKindId.Clipping;
			if (kind == NoteKind.Response)
				return NoteKindId.Response;
			throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
		}

		/// <summary>
		/// Gets the note with the specified note ID.
		/// </summary>
		public static async Task<ServiceResult<NoteDto>> GetNoteAsync(
			this INotesApi api,
			string noteId,
			IReadOnlyList<NoteField>? noteFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.GetNotesAsync(new GetNotesRequestDto
			{
				Ids = new[] { noteId },
				NoteFields = noteFields,
			}, cancellationToken).ConfigureAwait(false);
			// Single() throws if the results hold no note or more than one note. A missing note
			// therefore surfaces as an exception inside Map, not as a failed result. An error
			// response passes through unchanged, because Map only runs on success.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Creates a new note.
		/// </summary>
		public static async Task<ServiceResult<NoteDto>> CreateNoteAsync(
			this INotesApi api,
			NoteDto note,
			IReadOnlyList<NoteField>? noteFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.CreateNotesAsync(new CreateNotesRequestDto
			{
				Notes = new[] { note },
				NoteFields = noteFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one note is expected back for the one note sent; any other count throws.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Creates a new note.
		/// </summary>
		public static async Task<ServiceResult<NoteDto>> CreateNoteAsync(
			this INotesApi api,
			NoteOperationDto operation,
			IReadOnlyList<NoteField>? noteFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.CreateNotesAsync(new CreateNotesRequestDto
			{
				Operations = new[] { operation },
				NoteFields = noteFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one note is expected back for the one operation sent; any other count
			// throws.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Edits the specified note.
		/// </summary>
		public static async Task<ServiceResult<NoteDto>> EditNoteAsync(
			this INotesApi api,
			string noteId,
			NoteOperationDto operation,
			IReadOnlyList<NoteField>? noteFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.EditNotesAsync(new EditNotesRequestDto
			{
				Ids = new[] { noteId },
				Operation = operation,
				NoteFields = noteFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one edited note is expected back; any other count throws.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Finds notes.
		/// </summary>
		public static async Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(
			this INotesApi api,
			NoteSort? sort = null,
			IReadOnlyList<NoteFacetFilterDto>? filters = null,
			string? query = null,
			IReadOnlyList<NoteField>? noteFields = null,
			int? noteLimit = null,
			int? previousNoteLimit = null,
			string? startNoteKey = null,
			string? startNoteId = null,
			bool? noteTotalField = null,
			IReadOnlyList<NoteFacetRequestDto>? facets = null,
			int? tzoMinutes = null,
			string? userLanguage = null,
			string? facetFindText = null,
			bool? isTrashed = null,
			NotesResourceDto? resource = null,
			CancellationToken cancellationToken = default)
		{
			FindNotesStartDto? start = null;
			// The start object is sent only when at least one key is given, so an unpaged search
			// sends no Start at all.
			if (startNoteKey != null || startNoteId != null)
				start = new FindNotesStartDto { NoteKey = startNoteKey, NoteId = startNoteId };

			return await api.FindNotesAsync(new FindNotesRequestDto
			{
				Sort = sort,
				Filters = filters,
				Query = query,
				NoteFields = noteFields,
				NoteLimit = noteLimit,
				PreviousNoteLimit = previousNoteLimit,
				Start = start,
				NoteTotalField = noteTotalField,
				Facets = facets,
				TzoMinutes = tzoMinutes,
				UserLanguage = userLanguage,
				FacetFindText = facetFindText,
				IsTrashed = isTrashed,
				Resource = resource,
			}, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets the notebook with the specified notebook ID.
		/// </summary>
		public static async Task<ServiceResult<NotebookDto>> GetNotebookAsync(
			this INotesApi api,
			string notebookId,
			IReadOnlyList<NotebookField>? notebookFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.GetNotebooksAsync(new GetNotebooksRequestDto
			{
				Ids = new[] { notebookId },
				NotebookFields = notebookFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one notebook is expected back; any other count throws.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Gets the notebook with the specified document ID.
		/// </summary>
		public static async Task<ServiceResult<NotebookDto>> GetNotebookForDocumentIdAsync(
			this INotesApi api,
			string documentId,
			IReadOnlyList<NotebookField>? notebookFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.GetNotebooksAsync(new GetNotebooksRequestDto
			{
				DocumentIds = new[] { documentId },
				NotebookFields = notebookFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one notebook is expected for the document ID; none or several will throw.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Creates a new notebook.
		/// </summary>
		public static async Task<ServiceResult<NotebookDto>> CreateNotebookAsync(
			this INotesApi api,
			NotebookDto notebook,
			IReadOnlyList<NotebookField>? notebookFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.CreateNotebooksAsync(new CreateNotebooksRequestDto
			{
				Notebooks = new[] { notebook },
				NotebookFields = notebookFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one created notebook is expected back; any other count throws.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Creates a new notebook.
		/// </summary>
		public static async Task<ServiceResult<NotebookDto>> CreateNotebookAsync(
			this INotesApi api,
			NotebookOperationDto operation,
			IReadOnlyList<NotebookField>? notebookFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.CreateNotebooksAsync(new CreateNotebooksRequestDto
			{
				Operations = new[] { operation },
				NotebookFields = notebookFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one created notebook is expected back; any other count throws.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Edits the specified notebook.
		/// </summary>
		public static async Task<ServiceResult<NotebookDto>> EditNotebookAsync(
			this INotesApi api,
			string notebookId,
			NotebookOperationDto operation,
			IReadOnlyList<NotebookField>? notebookFields = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.EditNotebooksAsync(new EditNotebooksRequestDto
			{
				Ids = new[] { notebookId },
				Operation = operation,
				NotebookFields = notebookFields,
			}, cancellationToken).ConfigureAwait(false);
			// Exactly one edited notebook is expected back; any other count throws.
			return response.Map(x => x.Results.Single());
		}

		/// <summary>
		/// Finds notebooks.
		/// </summary>
		public static async Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(
			this INotesApi api,
			NotebookSort? sort = null,
			bool? isTrashed = null,
			IReadOnlyList<NotebookField>? notebookFields = null,
			int? limit = null,
			string? next = null,
			CancellationToken cancellationToken = default)
		{
			return await api.FindNotebooksAsync(new FindNotebooksRequestDto
			{
				Sort = sort,
				IsTrashed = isTrashed,
				NotebookFields = notebookFields,
				Limit = limit,
				Next = next,
			}, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Searches for tags.
		/// </summary>
		/// <returns>A list of note tags.</returns>
		public static async Task<ServiceResult<IReadOnlyList<NoteTagDto>>> AutocompleteTagsAsync(
			this INotesApi api,
			string text,
			int? limit = null,
			CancellationToken cancellationToken = default)
		{
			var response = await api.AutocompleteTagsAsync(new AutocompleteTagsRequestDto
			{
				Text = text,
				Limit = limit,
			}, cancellationToken).ConfigureAwait(false);
			// Only the tag list is returned; any other data in the response is dropped.
			return response.Map(x => x.Tags);
		}

		/// <summary>
		/// Demotes a <see cref="SyncItemDto"/> to the specified schema.
		/// </summary>
		/// <param name="syncItem">The sync item to be demoted.</param>
		/// <param name="schema">The schema to which the sync item must conform.</param>
		/// <returns>The modified sync item.</returns>
		public static SyncItemDto DemoteSyncItemTo(this SyncItemDto syncItem, int schema)
		{
			// Valid schemas run from 1 to ApiSchema (6). Demoting to ApiSchema changes nothing,
			// because every step below needs schema 5 or lower. Steps run from newest to oldest,
			// and each step applies to every target at or below its number. Demoting to 2, for
			// example, applies steps 5, 4, 3 and 2 in that order.
			if (!IsValidSchema(schema))
				throw new InvalidOperationException($"{schema} is not a valid schema version.");

			// schema 5:
			// - move Kind=Response to sync.Extra["isResponseNoteKind"]
			// - change AnchorTextRange.InputId to extra["inputId"]
			if (schema <= 5)
			{
				// The kind is replaced by NoteKindFallback, so the flag in Extra is the only
				// record of the Response kind. Promote restores Response only if the kind is still
				// the fallback.
				if (syncItem.NoteHeading?.NoteKind == NoteKind.Response)
				{
					syncItem.Sync.Extra ??= new JObject();
					// JObject.Add throws if the key already exists, so an item that already
					// carries this key cannot be demoted twice. The same holds for every Add
					// below.
					syncItem.Sync.Extra.Add(IsResponseNoteKindExtraPropertiesKey, true);
					syncItem.NoteHeading.NoteKind = NoteKindFallback;
				}

				var noteAnchors = syncItem.NoteAnchors?.Items;
				if (noteAnchors != null)
				{
					foreach (var anchor in noteAnchors.Where(x => x.TextRange?.InputId != null))
					{
						anchor.Extra ??= new JObject();
						// The input ID is cleared after it is copied, so older clients see it only
						// in Extra.
						anchor.Extra.Add(AnchorInputIdExtraPropertiesKey, ServiceJsonUtility.FromJson<JToken>(ServiceJsonUtility.ToJson(anchor.TextRange!.InputId)));
						anchor.TextRange.InputId = null;
					}
				}
			}

			// schema 4:
			// - change anchor.Guide to anchor.Extra["guide"]
			if (schema <= 4)
			{
				var noteAnchors = syncItem.NoteAnchors?.Items;
				if (noteAnchors != null)
				{
					foreach (var anchor in noteAnchors.Where(x => x.Guide != null))
					{
						anchor.Extra ??= new JObject();
						// Unlike schemas 5, 3 and 2, Guide is copied into Extra but not cleared on
						// the anchor, so the typed field keeps its value.
						anchor.Extra.Add(AnchorGuideExtraPropertiesKey, ServiceJsonUtility.FromJson<JToken>(ServiceJsonUtility.ToJson(anchor.Guide!)));
					}
				}
			}

			// schema 3:
			// - change style.Indicator to sync.Extra["indicator"]
			if (schema <= 3 && syncItem.NoteStyle?.Indicator is NoteIndicator indicator && s_lazyIndicatorsSchema4.Value.Contains(indicator))
			{
				// Only indicators in s_lazyIndicatorsSchema4 are moved to Extra and replaced by
				// NoteIndicatorFallback. Any other indicator is left in place.
				syncItem.Sync.Extra ??= new JObject();
				syncItem.Sync.Extra.Add(IndicatorExtraPropertiesKey, ServiceJsonUtility.FromJson<JToken>(ServiceJsonUtility.ToJson(indicator)));
				syncItem.NoteStyle.Indicator = NoteIndicatorFallback;
			}

			// schema 2:
			// - change Role to sync.Extra["role"]
			if (schema <= 2 && (syncItem.NoteHeading?.Role ?? syncItem.NotebookHeading?.Role) is Role role)
			{
				syncItem.Sync.Extra ??= new JObject();
				syncItem.Sync.Extra.Add(RoleExtraPropertiesKey, ServiceJsonUtility.FromJson<JToken>(ServiceJsonUtility.ToJson(role)));
				if (syncItem.NoteHeading != null)
					syncItem.NoteHeading.Role = null;
				else
					syncItem.NotebookHeading!.Role = null;
			}

			// schema 1:
			// - change anchor.Workflow to anchor.Extra["workflow"]
			if (schema <= 1)
			{
				var noteAnchors = syncItem.NoteAnchors?.Items;
				if (noteAnchors != null)
				{
					foreach (var anchor in noteAnchors.Where(x => x.Workflow != null))
					{
						anchor.Extra ??= new JObject();
						// As with Guide, Workflow is copied into Extra while the typed field keeps
						// its value.
						anchor.Extra.Add(AnchorWorkflowExtraPropertiesKey, ServiceJsonUtility.FromJson<JToken>(ServiceJsonUtility.ToJson(anchor.Workflow!)));
					}
				}
			}

			return syncItem;
		}

		/// <summary>
		/// Promotes a <see cref="SyncItemDto"/> from the specified schema.
		/// </summary>
		/// <param name="syncItem">The sync item to be promoted.</param>
		/// <param name="schema">The schema from which the sync item was being demoted.</param>
		/// <returns>The modified sync item.</returns>
		public static SyncItemDto PromoteSyncItemFrom(this SyncItemDto syncItem, int schema)
		{
			// Steps run from oldest to newest, the reverse of DemoteSyncItemTo, so each one undoes
			// its demote step. Extra is set to null once it is empty, so a round trip does not
			// leave an empty object behind.
			if (!IsValidSchema(schema))
				throw new InvalidOperationException($"{schema} is not a valid schema version.");

			// schema 1:
			// - restore anchor.Workflow from anchor.Extra["workflow"]
			if (schema <= 1)
			{
				var noteAnchors = syncItem.NoteAnchors?.Items;
				if (noteAnchors != null)
				{
					foreach (var anchor in noteAnchors.Where(x => x.Extra != null))
					{
						// The indexer returns null when the key is absent, so anchors without the
						// key are left untouched. If the key is present, the typed Workflow is
						// overwritten with the value from Extra.
						if (anchor.Extra[AnchorWorkflowExtraPropertiesKey] is JToken workflowValue)
						{
							anchor.Extra.Remove(AnchorWorkflowExtraPropertiesKey);
							if (anchor.Extra.Count == 0)
								anchor.Extra = null;
							anchor.Workflow = ServiceJsonUtility.FromJToken<NoteAnchorWorkflowDto>(workflowValue);
						}
					}
				}
			}

			// schema 2:
			// - restore Role from sync.Extra["role"]
			if (schema <= 2 && (syncItem.NoteHeading != null || syncItem.NotebookHeading != null))
			{
				// A role found here goes to NoteHeading when one exists, otherwise to
				// NotebookHeading. This mirrors the demote rule.
				if (syncItem.Sync?.Extra?[RoleExtraPropertiesKey] is JToken roleValue)
				{
					syncItem.Sync.Extra.Remove(RoleExtraPropertiesKey);
					if (syncItem.Sync.Extra.Count == 0)
						syncItem.Sync.Extra = null;
					var role = ServiceJsonUtility.FromJToken<Role>(roleValue);
					if (syncItem.NoteHeading != null)
						syncItem.NoteHeading.Role = role;
					else
						syncItem.NotebookHeading!.Role = role;
				}
			}

			// schema 3:
			// - restore style.Indicator from sync.Extra["indicator"]
			if (schema <= 3 && syncItem.NoteStyle != null)
			{
				if (syncItem.Sync?.Extra?[IndicatorExtraPropertiesKey] is JToken styleValue)
				{
					syncItem.Sync.Extra.Remove(IndicatorExtraPropertiesKey);
					if (syncItem.Sync.Extra.Count == 0)
						syncItem.Sync.Extra = null;
					// The stored indicator is restored only if the style still shows the fallback.
					// A client that changed the indicator keeps its own value, and the Extra entry
					// is dropped either way.
					if (syncItem.NoteStyle.Indicator == NoteIndicatorFallback)
						syncItem.NoteStyle.Indicator = ServiceJsonUtility.FromJToken<NoteIndicator>(styleValue);
				}
			}

			// schema 4:
			// - restore anchor.Guide from anchor.Extra["guide"]
			if (schema <= 4)
			{
				var noteAnchors = syncItem.NoteAnchors?.Items;
				if (noteAnchors != null)
				{
					foreach (var anchor in noteAnchors.Where(x => x.Extra != null))
					{
						if (anchor.Extra[AnchorGuideExtraPropertiesKey] is JToken guideValue)
						{
							anchor.Extra.Remove(AnchorGuideExtraPropertiesKey);
							if (anchor.Extra.Count == 0)
								anchor.Extra = null;
							anchor.Guide = ServiceJsonUtility.FromJToken<NoteAnchorGuideDto>(guideValue);
						}
					}
				}
			}

			// schema 5:
			// - restore Kind from sync.Extra["isResponseNoteKind"]
			// - restore AnchorTextRange.InputId from extra["inputId"]
			if (schema <= 5)
			{
				if (syncItem.NoteHeading != null)
				{
					// A flag that is missing, false or null leaves the kind and Extra unchanged.
					// Only an explicit true is consumed.
					if ((bool?) syncItem.Sync?.Extra?[IsResponseNoteKindExtraPropertiesKey] == true)
					{
						syncItem.Sync!.Extra!.Remove(IsResponseNoteKindExtraPropertiesKey);
						if (syncItem.Sync.Extra.Count == 0)
							syncItem.Sync.Extra = null;
						// If the client changed the kind, it is not overwritten back to Response.
						if (syncItem.NoteHeading.NoteKind == NoteKindFallback)
							syncItem.NoteHeading.NoteKind = NoteKind.Response;
					}
				}

				var noteAnchors = syncItem.NoteAnchors?.Items;
				if (noteAnchors != null)
				{
					// Anchors without a TextRange keep any Extra["inputId"] entry, because there
					// is nowhere to restore it.
					foreach (var anchor in noteAnchors.Where(x => x.TextRange != null && x.Extra != null))
					{
						if (anchor.Extra[AnchorInputIdExtraPropertiesKey] is JToken inputIdValue)
						{
							anchor.Extra.Remove(AnchorInputIdExtraPropertiesKey);
							if (anchor.Extra.Count == 0)
								anchor.Extra = null;

							// The explicit cast reads the token as a string. A JSON null gives a
							// null InputId.
							anchor.TextRange!.InputId = (string) inputIdValue;
						}
					}
				}
			}

			return syncItem;
		}

		/// <summary>
		/// All Note fields.
		/// </summary>
		public static IReadOnlyList<NoteField> AllNoteFields { get; } = new ReadOnlyCollection<NoteField>(new[]
		{
			NoteField.Id,
			NoteField.Revision,
			NoteField.Created,
			NoteField.Modified,
			NoteField.CreatedBy,
			NoteField.ModifiedBy,
			NoteField.IsTrashed,
			NoteField.IsDeleted,
			NoteField.NoteKind,
			NoteField.Content,
			NoteField.Style,
			NoteField.Anchors,
			NoteField.Tags,
			NoteField.Placement,
			NoteField.Labels,
			NoteField.ImportId,
			NoteField.Clipping,
			NoteField.Role,
			NoteField.AnchorIndex,
		});

		/// <summary>
		/// All Notebook fields.
		/// </summary>
		public static IReadOnlyList<NotebookField> AllNotebookFields { get; } = new ReadOnlyCollection<NotebookField>(new[]
		{
			NotebookField.Id,
			NotebookField.Revision,
			NotebookField.Created,
			NotebookField.Modified,
			NotebookField.CreatedBy,
			NotebookField.ModifiedBy,
			NotebookField.IsTrashed,
			NotebookField.IsDeleted,
			NotebookField.Title,
			NotebookField.ImportId,
			NotebookField.NoteCount,
			NotebookField.DocumentId,
			NotebookField.Role,
		});

		/// <summary>
		/// Gets the default note rank gap.
		/// </summary>
		public static long DefaultNoteRankGap { get; } = 1000000000;

		/// <summary>
		/// Gets the default note kind.
		/// </summary>
		public static NoteKind DefaultNoteKind { get; } = NoteKind.Note;

		/// <summary>
		/// Gets the default note color.
		/// </summary>
		public static NoteColor DefaultNoteColor { get; } = NoteColor.Yellow;

		/// <summary>
		/// Gets the default note indicator.
		/// </summary>
		public static NoteIndicator DefaultNoteIndicator { get; } = NoteIndicator.Hidden;

		/// <summary>
		/// Gets the default note highlight.
		/// </summary>
		public static NoteHighlight DefaultNoteHighlight { get; } = NoteHighlight.None;

		/// <summary>
		/// These regexes are built once and shared; Regex instances are safe for concurrent IsMatch
		/// calls.
		/// </summary>
		private static readonly Regex s_serverIdRegex = new Regex(ServerIdRegexPattern);
		private static readonly Regex s_clientIdRegex = new Regex(ClientIdRegexPattern);
		private static readonly Regex s_externalIdRegex = new Regex(ExternalIdRegexPattern);
		private static readonly Regex s_revisionTokenRegex = new Regex(RevisionTokenRegexPattern);
		private static readonly Regex s_importIdRegex = new Regex(ImportIdRegexPattern);
		private static readonly Regex s_accountIdRegex = new Regex(AccountIdRegexPattern);
		/// <summary>
		/// This set holds the indicators that demotion to schema 3 or lower moves into Extra. Lazy
		/// delays building the set until DemoteSyncItemTo first needs it.
		/// </summary>
		private static readonly Lazy<HashSet<NoteIndicator>> s_lazyIndicatorsSchema4 = new Lazy<HashSet<NoteIndicator>>(() => new HashSet<NoteIndicator>
		{
			NoteIndicator.Plus,
			NoteIndicator.Minus,
			NoteIndicator.Checkmark,
			NoteIndicator.CircleX,
			NoteIndicator.Square,
			NoteIndicator.Pentagon,
			NoteIndicator.Hexagon,
			NoteIndicator.FourPointStar,
			NoteIndicator.SixPointStar,
			NoteIndicator.Heart,
			NoteIndicator.Paperclip,
			NoteIndicator.Label,
			NoteIndicator.SpeechBubble,
			NoteIndicator.ExternalLink,
			NoteIndicator.Link,
			NoteIndicator.CrossReference,
			NoteIndicator.Dagger,
			NoteIndicator.DoubleDagger,
			NoteIndicator.Workflow,
			NoteIndicator.Guide,
			NoteIndicator.LightBulb,
		});

		/// <summary>
		/// The pattern has whole-second precision and a literal Z. Fractional seconds are dropped
		/// when rendering and rejected when parsing.
		/// </summary>
		private const string c_dateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'";
	}
}
