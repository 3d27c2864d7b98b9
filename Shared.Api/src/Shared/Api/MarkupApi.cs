/*
 * Implements IMarkupApi by turning a request for note markup over text ranges of a resource into
 * serialized visual filter markup. GenerateNotesMarkupAsync maps the request's source identifiers
 * to note kinds and rejects any it does not know. GenerateMarkupForTextRange then pages through
 * the notes API, keeps markups whose note is of a requested kind and has a style, and builds the
 * filter collection with a provider that gives every custom style the same highlight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.MarkupApi.v1;
using Torbevex.NotesApi.v1;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Newtonsoft.Json;
using TalsaRex.v1;
using TalsaRex.v1.Models.LibApi;

namespace Shared.Api
{
	public class MarkupApi : IMarkupApi
	{
		public MarkupApi(INotesApi notesApi)
		{
			m_notesApi = notesApi;
			// One provider is created per instance and reused for every request.
			m_customStyleMarkupProvider = new CustomStyleMarkupProvider();
		}

		public async Task<ServiceResult<GenerateNotesMarkupResponseDto>> GenerateNotesMarkupAsync(GenerateNotesMarkupRequestDto request, CancellationToken cancellationToken)
		{
			// Identifiers from all ranges go into one set, so a source named by several ranges is
			// handled once.
			var sources = new HashSet<string>();
			var ranges = new List<NotesMarkupRangeDto>(request.TextRanges.Count);
			foreach (var textRange in request.TextRanges)
			{
				ranges.Add(new NotesMarkupRangeDto { Offset = textRange.Offset, Length = textRange.Length });
				sources.AddRange(textRange.Identifiers);
			}
			var notesRequest = new GetNotesMarkupRequestDto
			{
				Resource = new NotesResourceDto { Id = request.ResourceId, Version = request.ResourceVersion },
				Ranges = ranges,
			};

			var noteKinds = new HashSet<NoteKind>();
			bool conversionSuccessful = true;
			foreach (var source in sources)
			{
				// "WebNotes" and "WebHighlights" are the only accepted identifiers; one unknown
				// identifier fails the whole request even if others are valid.
				switch (source)
				{
					case "WebNotes":
						noteKinds.Add(NoteKind.Note);
						break;
					case "WebHighlights":
						noteKinds.Add(NoteKind.Highlight);
						break;
					default:
						conversionSuccessful = false;
						break;
				}
			}

			if (!conversionSuccessful)
			{
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Unknown note kind"));
			}

			var visualFilterCollectionDto = await GenerateMarkupForTextRange(notesRequest, noteKinds, cancellationToken);

			return ServiceResult.Success(
				new GenerateNotesMarkupResponseDto
				{
					Markup = ServiceJsonUtility.ToJson(visualFilterCollectionDto),
				});
		}

		private async Task<VisualFilterMarkupsCollectionDto> GenerateMarkupForTextRange(GetNotesMarkupRequestDto request, ISet<NoteKind> noteKinds, CancellationToken cancellationToken)
		{
			GetNotesMarkupResponseDto response = null;
			var markups = new List<MarkupData>();
			// The first pass runs with no response; later passes send the previous page's Next
			// token until a page reports More as anything but true.
			while (response == null || response.More == true)
			{
				var pagingRequest = new GetNotesMarkupRequestDto
				{
					Resource = request.Resource,
					Ranges = request.Ranges,
					NoteFields = new[]
					{
						NoteField.Id,
						NoteField.NoteKind,
						NoteField.Style,
					},
					Next = response?.Next,
				};

				var result = await m_notesApi.GetNotesMarkupAsync(pagingRequest, cancellationToken).ConfigureAwait(false);
				// On a failed page the loop stops and markups gathered so far are still returned,
				// so the caller sees success with partial markup.
				if (!result.IsSuccess)
				{
					Log.Warn(StringUtility.FormatInvariant("Unable to fetch note markup for resourceId: {0} ({1})", request.Resource.Id, request.Resource.Version));
					break;
				}

				markups.AddRange(GetDesiredMarkups(result.Value, noteKinds));

				response = result.Value;
			}

			return VisualFilterMarkupUtility.CreateVisualFilterMarkups(markups, request.Ranges, m_customStyleMarkupProvider);
		}

		private static IReadOnlyList<MarkupData> GetDesiredMarkups(GetNotesMarkupResponseDto response, ISet<NoteKind> desiredNoteKinds)
		{
			var notes = response.Notes.ToDictionary(x => x.Id, x => x);

			return response.Markups
				.Select(markup =>
				{
					var note = notes.GetValueOrDefault(markup.NoteId);
					// Markups are dropped when their note is absent from the page, has no kind,
					// has an unrequested kind, or has no style.
					if (note == null || !note.NoteKind.HasValue || !desiredNoteKinds.Contains(note.NoteKind.Value) || note.Style == null)
					{
						return null;
					}

					return new MarkupData(markup, note.NoteKind.Value, note.Style);
				})
				.WhereNotNull()
				.ToArray();
		}

		private sealed class CustomStyleMarkupProvider : ICustomStyleMarkupProvider
		{
			/// <summary>
			/// The style argument is ignored, so every custom style renders as the same highlight.
			/// </summary>
			public string GetMarkupXmlForCustomStyle(string markupStyle)
			{
				return $@"<TextEffectResourceMarkup text-effect=""Highlight"" color=""#FFFFD03F"" corner-radius=""0"" />";
			}
		}

		private static Logger Log { get; } = LogManager.GetLogger("MarkupApi");
		private readonly INotesApi m_notesApi;
		private readonly CustomStyleMarkupProvider m_customStyleMarkupProvider;
	}
}
