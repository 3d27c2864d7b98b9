/*
 * Checks a find-notes request, turns it into a repository FindNotesRequest, and maps the
 * repository's answer into the response DTO with localized labels for facets and terms. Checks run
 * in order, and the first failing one returns an invalid-request ServiceResult rather than
 * throwing. The repository therefore relies on these checks: defined sort, valid filters, and date
 * and book values it can read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Libronix.Utility;
using Torbevex.NotesApi.Core.LocalizedResources;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed partial class CommonNotesApi
	{
		public async Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken)
		{
			if (request is null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Missing request."));
			var sort = request.Sort ?? NoteSort.ModifiedDesc;
			if (!sort.IsDefined())
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid sort '{sort}'."));
			// Only the text-range sort carries a resource id. For the other sorts it stays null,
			// and a start key must then have a null filter too.
			var textRangeResourceId = sort == NoteSort.TextRange ? request.Resource?.Id : null;
			if (sort == NoteSort.TextRange && string.IsNullOrEmpty(textRangeResourceId))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The text-range sort needs a resource."));
			// A null NoteLimit passes, because comparisons with null are false. The limit then
			// defaults to 30.
			if (request.NoteLimit < 1 || request.NoteLimit > c_maxNoteLimit)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Note limit must be from 1 to {c_maxNoteLimit}."));
			if (request.FilterNoteIds is { } filterNoteIds && filterNoteIds.Any(x => !NotesApiUtility.IsValidExternalId(x)))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note id in the filter."));
			foreach (var filter in request.Filters.EmptyIfNull())
			{
				// Fails for a null filter, a null or unsupported field, or a filter with neither
				// Value nor Values.
				if (filter?.Field is not { } field || !s_filterFields.Contains(field) || (filter.Value is null && filter.Values is null))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Each filter needs a supported field and a value."));
				var values = filter.Values ?? new[] { filter.Value };
				// Requiring at least one defined value ensures the repository's Min over the
				// starts has an element.
				if ((field == NoteFacetField.Created || field == NoteFacetField.Modified) && (values.Count == 0 || values.Any(x => x is null || !new DateFacet(x).IsDefined())))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("A date filter takes date facet values."));
				// NumberStyles.None accepts digits only, so "-1", "+1" and " 1" are rejected.
				if (field == NoteFacetField.AnchorBibleBook && values.Any(x => !int.TryParse(x, NumberStyles.None, CultureInfo.InvariantCulture, out _)))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("A Bible book filter takes book numbers."));
			}
			foreach (var facet in request.Facets.EmptyIfNull())
			{
				// A null TermLimit passes the check and takes the repository's default later.
				if (facet?.Field is not { } field || !s_facetFields.Contains(field) || facet.TermLimit < 1)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Each facet needs a supported field."));
			}
			NoteKey nextKey = null;
			if (request.Start is { } start)
			{
				// The key must parse, belong to this sort and name the same resource. A key taken
				// from another sort or resource is rejected.
				nextKey = NoteKey.TryParse(start.NoteKey);
				if (nextKey is null || nextKey.Kind != sort.ToString() || nextKey.Filter != textRangeResourceId)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid start note key."));
			}

			var locale = m_localeManager.GetLocale(request.UserLanguage);
			var fields = GetNoteFields(request.NoteFields);
			// A query that is empty or only whitespace searches nothing. Otherwise it is trimmed
			// and case-folded. TzoMinutes flips sign: 300 becomes an offset of -5 hours.
			var response = await m_repository.FindNotesAsync(new FindNotesRequest
			{
				IsTrashed = request.IsTrashed ?? false,
				FoldedQuery = string.IsNullOrWhiteSpace(request.Query) ? null : StringUtility.FoldCase(request.Query.Trim()),
				FilterNoteIds = request.FilterNoteIds,
				Filters = request.Filters,
				Sort = sort,
				TextRangeResourceId = textRangeResourceId,
				Limit = request.NoteLimit ?? c_defaultNoteLimit,
				NextKey = nextKey,
				IncludeTotal = request.NoteTotalField ?? false,
				Facets = request.Facets,
				Fields = fields,
				AnchorSettings = NoteAnchorSettings.FromDto(request.AnchorSettings),
				Locale = locale,
				TimeZoneOffset = TimeSpan.FromMinutes(-(request.TzoMinutes ?? 0)),
			}, cancellationToken).ConfigureAwait(false);

			// NextNoteKey is given only when more notes remain.
			return ServiceResult.Success(new FindNotesResponseDto
			{
				Notes = response.Notes,
				MoreNotes = response.Partial,
				FirstNoteKey = response.FirstKey?.ToString(),
				NextNoteKey = response.Partial ? response.NextKey?.ToString() : null,
				NoteTotal = response.Total,
				Facets = response.Facets?.Select(x => new NoteFacetResponseDto
				{
					Field = x.Field,
					Label = GetFacetFieldLabel(x.Field, locale),
					Terms = x.Terms.Select(t => new NoteFacetTermDto { Value = t.Value, Label = t.Label ?? GetFacetTermLabel(x.Field, t.Value, locale), Count = t.Count }).ToList(),
					More = x.More,
				}).ToList(),
				UserLanguage = locale.Language,
			});
		}

		/// <summary>
		/// A field without a label falls back to its enum name.
		/// </summary>
		private static string GetFacetFieldLabel(NoteFacetField field, NotesApiLocale locale) =>
			field == NoteFacetField.Notebook ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_notebook)) :
			field == NoteFacetField.Tag ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_tag)) :
			field == NoteFacetField.NoteKind ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_noteKind)) :
			field == NoteFacetField.Author ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_author)) :
			field == NoteFacetField.Created ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_created)) :
			field == NoteFacetField.Modified ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_modified)) :
			field == NoteFacetField.AnchorBibleBook ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_anchorBibleBook)) :
			field == NoteFacetField.AnchorDataType ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_anchorDataType)) :
			field == NoteFacetField.AnchorResource ? locale.GetString(nameof(Resources.NoteFacetFieldLabel_anchorResource)) :
			field.ToString();

		/// <summary>
		/// Notebook terms carry the notebook title (the values are ids); note kinds and authors get their names.
		/// </summary>
		private static string GetFacetTermLabel(NoteFacetField field, string value, NotesApiLocale locale)
		{
			// "" is the notebook id of notes with no notebook. Other notebook terms already carry
			// their titles.
			if (field == NoteFacetField.Notebook && value == "")
				return locale.GetString(nameof(Resources.NoNotebookFacetLabel));
			if (field == NoteFacetField.NoteKind)
			{
				if (value == NoteKind.Highlight.ToString())
					return locale.GetString(nameof(Resources.NoteKindLabel_highlight));
				if (value == NoteKind.Response.ToString())
					return locale.GetString(nameof(Resources.NoteKindLabel_response));
				// Every kind other than highlight and response gets the note label.
				return locale.GetString(nameof(Resources.NoteKindLabel_note));
			}
			if (field == NoteFacetField.Created || field == NoteFacetField.Modified)
			{
				if (value == DateFacet.Today.ToString())
					return locale.GetString(nameof(Resources.DateFacetLabel_today));
				if (value == DateFacet.Last7Days.ToString())
					return locale.GetString(nameof(Resources.DateFacetLabel_last7Days));
				if (value == DateFacet.Last14Days.ToString())
					return locale.GetString(nameof(Resources.DateFacetLabel_last14Days));
				// Any other date value gets the last-30-days label.
				return locale.GetString(nameof(Resources.DateFacetLabel_last30Days));
			}
			if (field == NoteFacetField.Author)
				return locale.GetString(value == AuthorFacet.User.ToString() ? nameof(Resources.AuthorFacetLabel_user) : nameof(Resources.AuthorFacetLabel_notUser));
			// Null for all other fields. Tag terms already carry their text as a label.
			return null;
		}

		private const int c_defaultNoteLimit = 30;
		private const int c_maxNoteLimit = 1000;

		private static readonly NoteFacetField[] s_filterFields =
		{
			NoteFacetField.Notebook, NoteFacetField.Tag, NoteFacetField.NoteKind, NoteFacetField.Author, NoteFacetField.Created, NoteFacetField.Modified,
			NoteFacetField.AnchorBibleBook, NoteFacetField.AnchorDataType, NoteFacetField.AnchorResource,
		};
		/// <summary>
		/// The same array, so every field that can be filtered can also be faceted.
		/// </summary>
		private static readonly NoteFacetField[] s_facetFields = s_filterFields;
	}
}
