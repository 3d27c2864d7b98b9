/*
 * Converts records from the notes-document store into NotesApi DTOs and identifiers. This covers
 * notebook and note ids, revisions, kinds, styles, rich-text content, anchors, tags, placements,
 * labels, dates and import ids. Ids become lowercase GUID strings without dashes, and revisions
 * gain a "mig:" or "old:" prefix so that IsMigratedRevision can recognise them later.
 * MapToNoteAnchors depends on ConvertAnchorTextRangesAsync: it reads every text-range attachment
 * point from the dictionary that method returns, so the two must be called with the same points.
 * NotesWithNoteStyle pairs one style with the ids of the notes that share it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.v1;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Logging;
using Lorvinix.Documents.Contracts.NotesDocs.V3;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Utility methods to assist in migrating notesDocs to the NotesApi.
	/// </summary>
	public static class NotesMigrationUtility
	{
		public static string MapToNotebookId(string notesDocumentId)
		{
			// The document id is first turned into a GUID, so notebook ids come out in the same
			// lowercase, dashless GUID form as note ids.
			var guid = NotesDocumentSyncItem.ConvertIdToGuid(notesDocumentId);
			return guid.ToLowerNoDashString();
		}

		/// <summary>
		/// A revision number of 42 becomes "old:42"; the prefix is what lets IsMigratedRevision
		/// treat this as a migrated notebook revision.
		/// </summary>
		public static string MapToNotebookRevision(long notesDocumentRevisionNumber) =>
			MigratedNotebookRevisionPrefix + notesDocumentRevisionNumber.ToInvariantString();

		public static string MapToNoteId(Guid notesItemId) => notesItemId.ToLowerNoDashString();

		/// <summary>
		/// Note revisions get the "mig:" prefix instead of "old:", so migrated note and notebook
		/// revisions stay distinguishable.
		/// </summary>
		public static string MapToNoteRevision(Guid noteItemRevision) => MigratedNoteRevisionPrefix + noteItemRevision.ToLowerNoDashString();

		public static NoteKind MapToNoteKind(NotesItemRevisionData notesItem)
		{
			// An item is a highlight only when three things hold: its indicator is Hidden, it has
			// some markup, and at least one attachment point is a text range or Wikipedia range. A
			// null AttachmentPoints list gives false through the ?? operator, so the item stays a
			// Note.
			bool isHighlight = notesItem.IndicatorKind == NotesItemIndicatorKind.Hidden && notesItem.MarkupKind != NotesItemMarkupKind.None &&
				(notesItem.AttachmentPoints?.Any(x => x.Kind == NotesItemKind.TextRange || x.Kind == NotesItemKind.Wikipedia) ?? false);
			return isHighlight ? NoteKind.Highlight : NoteKind.Note;
		}

		public static NoteStyleDto MapToNoteStyle(NotesItemRevisionData notesItem, Logger logger)
		{
			const int maxNoteStyleLength = 180;
			var markupStyle = notesItem.MarkupStyleName;
			// The null-conditional comparison is false for a null style name, so null passes
			// through unchanged. A 200-character name keeps its first 180 characters, and the
			// truncated value is logged. The logger may be null.
			if (markupStyle?.Length > maxNoteStyleLength)
			{
				markupStyle = markupStyle.Substring(0, maxNoteStyleLength);
				logger?.Warn("Custom style of note {0}/{1} truncated to {2} characters: {3}",
					notesItem.Id, notesItem.Revision, maxNoteStyleLength, markupStyle);
			}
			// This is the same attachment test as in MapToNoteKind; with no text-range or
			// Wikipedia anchor, the highlight is forced to None whatever MarkupKind says.
			var hasAttachmentPoint = notesItem.AttachmentPoints?.Any(x => x.Kind == NotesItemKind.TextRange || x.Kind == NotesItemKind.Wikipedia) ?? false;
			var highlight = hasAttachmentPoint ? MapNoteHighlight(notesItem) : NoteHighlight.None;
			// The style name is kept only when the highlight resolved to Custom; for any other
			// highlight it is dropped and MarkupStyle is null.
			return new NoteStyleDto
			{
				Indicator = MapToNoteIndicator(notesItem.IndicatorKind),
				Color = MapToNoteColor(notesItem.Color),
				Highlight = highlight,
				MarkupStyle = highlight == NoteHighlight.Custom ? markupStyle : null,
			};
		}

		public static async Task<NoteContentDto> MapToNoteContentAsync(NotesItemRevisionData notesItem, INotesRichTextMigrator richTextMigrator, Logger logger, CancellationToken cancellationToken)
		{
			// The stopwatch times only the rich-text migration call, not the DTO construction.
			var stopwatch = System.Diagnostics.Stopwatch.StartNew();
			var rtfContent = await richTextMigrator.MigrateRichTextAsync(notesItem, cancellationToken).ConfigureAwait(false);
			var ms = stopwatch.ElapsedMilliseconds;
			// Runs that round down to 0 ms are not logged, which keeps fast migrations out of the
			// log.
			if (ms != 0)
				logger?.Info("Migrated rich text for note {0} revision {1}. ({2}ms)", notesItem.Id, notesItem.Revision, ms);
			// A null result from the migrator yields a null content DTO rather than one with empty
			// rich text.
			return rtfContent == null ? null : new NoteContentDto
			{
				RichText = rtfContent,
			};
		}

		public static async Task<IReadOnlyDictionary<AttachmentPoint, NoteAnchorTextRangeDto>> ConvertAnchorTextRangesAsync(
			IReadOnlyList<AttachmentPoint> attachmentPoints, INoteAnchorTextRangeConverter textRangeConverter, CancellationToken cancellationToken)
		{
			var items = new Dictionary<AttachmentPoint, NoteAnchorTextRangeDto>();
			// Requests are built in the same order as attachmentPoints, because results are paired
			// back to points by index below.
			var requests = attachmentPoints.Select(x => (resourceId: x.ResourceId, textRange: x.TextRange)).ToList();
			// An empty list skips the converter call entirely and returns an empty dictionary.
			if (requests.Count != 0)
			{
				var textRanges = await textRangeConverter.ConvertToNoteAnchorTextRangesAsync(requests, cancellationToken).ConfigureAwait(false);
				// The loop runs over the converter's result count and pairs result i with
				// attachment point i. A point that compares equal to an earlier one makes Add
				// throw.
				for (var i = 0; i < textRanges.Count; i++)
					items.Add(attachmentPoints[i], textRanges[i]);
			}
			return items;
		}

		public static IReadOnlyList<NoteAnchorDto> MapToNoteAnchors(IReadOnlyList<AttachmentPoint> attachmentPoints,
			IReadOnlyDictionary<AttachmentPoint, NoteAnchorTextRangeDto> textRanges, CancellationToken cancellationToken)
		{
			// Null or empty input returns null, not an empty list.
			if (attachmentPoints == null || attachmentPoints.Count == 0)
				return null;

			var anchors = new List<NoteAnchorDto>();
			foreach (var attachment in attachmentPoints)
			{
				NoteAnchorDto anchor;
				switch (attachment.Kind)
				{
				case NotesItemKind.Reference:
					anchor = new NoteAnchorDto { Reference = new NoteAnchorReferenceDto { Raw = attachment.DataTypeReference } };
					break;
				case NotesItemKind.Headword:
					anchor = new NoteAnchorDto { Headword = new NoteAnchorHeadwordDto { Language = attachment.HeadwordLanguage, Text = attachment.Headword } };
					break;
				case NotesItemKind.TextRange:
					// The indexer throws if this point was not among those passed to
					// ConvertAnchorTextRangesAsync.
					anchor = new NoteAnchorDto { TextRange = textRanges[attachment] };
					break;
				case NotesItemKind.Wikipedia:
					anchor = new NoteAnchorDto { Wikipedia = new NoteAnchorWikipediaDto
					{
						Id = attachment.UniversalTextRange.Id,
						Version = attachment.UniversalTextRange.Version,
						Offset = attachment.UniversalTextRange.Offset,
						Length = attachment.UniversalTextRange.Length,
					} };
					break;
				default:
					// Any attachment kind not handled above aborts mapping of the whole note.
					throw new InvalidOperationException($"Unexpected {nameof(NotesItemKind)}: {attachment.Kind}.");
				}
				anchors.Add(anchor);
			}
			return anchors;
		}

		public static NoteTagDto MapToNoteTag(string tag, Logger logger = null, string noteId = null)
		{
			// The tag must be non-null, since Length is read directly. A 150-character tag is cut
			// to its first 100 characters, and a warning naming noteId is logged.
			const int maxTagLength = 100;
			if (tag.Length > maxTagLength)
			{
				tag = tag.Substring(0, maxTagLength);
				logger?.Warn("Tag of note {0} truncated to {1} characters: {2}", noteId, maxTagLength, tag);
			}
			return new NoteTagDto
			{
				Plain = new NoteTagPlainDto
				{
					Text = tag,
				},
			};
		}

		/// <summary>
		/// The outline level is stored as the placement's Indent.
		/// </summary>
		public static NotePlacementDto MapToNotePlacement(string notebookId, long rank, int level)
		{
			return new NotePlacementDto
			{
				NotebookId = notebookId,
				Rank = rank,
				Indent = level,
			};
		}

		/// <summary>
		/// A null Attributes collection stays null. Otherwise each attribute becomes its own DTO,
		/// with Values and ValidValues assigned as they are.
		/// </summary>
		public static NoteLabelDto MapToNoteLabel(LabelData label)
		{
			return new NoteLabelDto
			{
				Name = label.Name,
				Attributes = label.Attributes?.Select(attr => new NoteLabelAttributeDto
				{
					Name = attr.Name,
					Type = attr.Type,
					IsRequired = attr.IsRequired,
					Values = attr.Values,
					ValidValues = attr.ValidValues,
				}).ToList(),
			};
		}

		/// <summary>
		/// Both prefixes are checked with ordinal comparison, so "mig:ab12" and "old:7" both count
		/// as migrated, while "MIG:ab12" does not.
		/// </summary>
		public static bool IsMigratedRevision(string revision) => StringUtility.StartsWithOrdinal(revision, MigratedNoteRevisionPrefix) || StringUtility.StartsWithOrdinal(revision, MigratedNotebookRevisionPrefix);

		/// <summary>
		/// Years before 1980 are replaced by the first instant of 1980 at zero offset, and future
		/// values are replaced by the current UTC time. Anything between is left unchanged.
		/// </summary>
		[SuppressMessage("ReSharper", "AssignNullToNotNullAttribute", Justification = "RenderDateTime does not return null.")]
		public static string MapToNotesApiDateString(DateTimeOffset dateTimeOffset, string source)
		{
			// set lower and upper bounds for arbitrary dates that may exist in dataidx
			if (dateTimeOffset.Year < 1980)
				dateTimeOffset = new DateTimeOffset(1980, 1, 1, 0, 0, 0, TimeSpan.Zero);
			else if (dateTimeOffset > DateTimeOffset.UtcNow)
				dateTimeOffset = DateTimeOffset.UtcNow;
			// Converting to UtcDateTime first makes the rendered string independent of the input's
			// offset.
			return NotesApiUtility.RenderDateTime(dateTimeOffset.UtcDateTime);
		}

		/// <summary>
		/// The import id records the revision GUID under "rev" and the item's ImportId under "lbx".
		/// </summary>
		public static string MapToNoteImportId(NotesItemRevisionData notesItem) =>
			new ParametersDictionary("rev", notesItem.Revision.ToLowerNoDashString(), "lbx", notesItem.ImportId).ToString();

		/// <summary>
		/// The notebook form stores the revision number under "rev" and reads RevisionNumber.Value,
		/// so it requires that number to be present.
		/// </summary>
		public static string MapToNotebookImportId(NotesDocumentSyncItem noteDocument) =>
			new ParametersDictionary("rev", noteDocument.RevisionNumber.Value.ToInvariantString(), "lbx", noteDocument.ImportId).ToString();

		private static NoteColor MapToNoteColor(Color32? color)
		{
			// A missing color maps straight to the default note color.
			if (color == null)
				return NotesApiUtility.DefaultNoteColor;
			// An exact palette match is used directly. Otherwise the nearest palette entry by
			// straight-line RGB distance is chosen, and alpha is ignored.
			if (!s_color32ToNoteColorMap.TryGetValue(color.Value, out var noteColor))
			{
				noteColor = NotesApiUtility.DefaultNoteColor;
				// Starting from double.MaxValue means the first palette entry always becomes the
				// initial best, so the default survives only if the map is empty.
				var smallestDistance = double.MaxValue;
				foreach (var (ourColor, theirColor) in s_color32ToNoteColorMap.Select(x => (key: x.Key, value: x.Value)))
				{
					// https://en.wikipedia.org/wiki/Color_difference#CIE76
					var distance = Math.Sqrt(Math.Pow(color.Value.R - ourColor.R, 2) + Math.Pow(color.Value.G - ourColor.G, 2) + Math.Pow(color.Value.B - ourColor.B, 2));
					// Strict less-than keeps the first entry found when two distances tie. For
					// example, #FFFE0101 is about 1.73 from Red, which beats every other entry, so
					// it maps to Red.
					if (distance < smallestDistance)
					{
						noteColor = theirColor;
						smallestDistance = distance;
					}
				}
			}
			return noteColor;
		}

		/// <summary>
		/// Each legacy indicator maps one-to-one onto the API indicator, and an unknown value
		/// throws instead of guessing.
		/// </summary>
		private static NoteIndicator MapToNoteIndicator(NotesItemIndicatorKind indicatorKind)
		{
			switch (indicatorKind)
			{
			case NotesItemIndicatorKind.Box:
				return NoteIndicator.Box;
			case NotesItemIndicatorKind.Exclamation:
				return NoteIndicator.Exclamation;
			case NotesItemIndicatorKind.X:
				return NoteIndicator.X;
			case NotesItemIndicatorKind.Question:
				return NoteIndicator.Question;
			case NotesItemIndicatorKind.Circle:
				return NoteIndicator.Circle;
			case NotesItemIndicatorKind.Triangle:
				return NoteIndicator.Triangle;
			case NotesItemIndicatorKind.Star:
				return NoteIndicator.Star;
			case NotesItemIndicatorKind.Hidden:
				return NoteIndicator.Hidden;
			default:
				throw new InvalidOperationException($"Unexpected {nameof(NotesItemIndicatorKind)}: {indicatorKind}.");
			}
		}

		private static NoteHighlight MapNoteHighlight(NotesItemRevisionData notesItem)
		{
			switch (notesItem.MarkupKind)
			{
			case NotesItemMarkupKind.Highlight:
				return NoteHighlight.Highlight;
			case NotesItemMarkupKind.Glow:
				return NoteHighlight.Glow;
			case NotesItemMarkupKind.Underline:
				return NoteHighlight.Underline;
			case NotesItemMarkupKind.DoubleUnderline:
				return NoteHighlight.DoubleUnderline;
			case NotesItemMarkupKind.Custom:
				// Custom markup stays Custom only when the style name is present and passes
				// IsValidMarkupStyle. Otherwise it falls back to Highlight, and MapToNoteStyle
				// then drops the style name.
				return notesItem.MarkupStyleName != null && NotesCoreUtility.IsValidMarkupStyle(notesItem.MarkupStyleName) ? NoteHighlight.Custom : NoteHighlight.Highlight;
			case NotesItemMarkupKind.None:
				return NoteHighlight.None;
			default:
				throw new InvalidOperationException($"Unexpected {nameof(NotesItemMarkupKind)}: {notesItem.MarkupKind}.");
			}
		}

		/// <summary>
		/// These prefixes are written into revision strings and matched again by
		/// IsMigratedRevision. Changing them would stop revisions already written with the old
		/// prefix from being recognised.
		/// </summary>
		public static readonly string MigratedNoteRevisionPrefix = "mig:";
		public static readonly string MigratedNotebookRevisionPrefix = "old:";
		// golden colors from http://stackoverflow.com/a/17090285
		private static readonly ReadOnlyDictionary<Color32, NoteColor> s_color32ToNoteColorMap = new Dictionary<Color32, NoteColor>
		{
			{ Color32.ParseInvariant("#FF000000"), NoteColor.DarkGray },
			{ Color32.ParseInvariant("#FF555555"), NoteColor.Gray },
			{ Color32.ParseInvariant("#FFAAAAAA"), NoteColor.LightGray },
			{ Color32.ParseInvariant("#FFFFFFFF"), NoteColor.PaleGray },
			{ Color32.ParseInvariant("#FFA60000"), NoteColor.DarkRed },
			{ Color32.ParseInvariant("#FFFF0000"), NoteColor.Red },
			{ Color32.ParseInvariant("#FFFF8080"), NoteColor.LightRed },
			{ Color32.ParseInvariant("#FFFFCCCC"), NoteColor.PaleRed },
			{ Color32.ParseInvariant("#FFA65D00"), NoteColor.DarkOrange },
			{ Color32.ParseInvariant("#FFFF9900"), NoteColor.Orange },
			{ Color32.ParseInvariant("#FFFFCC80"), NoteColor.LightOrange },
			{ Color32.ParseInvariant("#FFFFEBCC"), NoteColor.PaleOrange },
			{ Color32.ParseInvariant("#FF999900"), NoteColor.DarkYellow },
			{ Color32.ParseInvariant("#FFEEEE00"), NoteColor.Yellow },
			{ Color32.ParseInvariant("#FFF6F680"), NoteColor.LightYellow },
			{ Color32.ParseInvariant("#FFFCFCCC"), NoteColor.PaleYellow },
			{ Color32.ParseInvariant("#FF008000"), NoteColor.DarkGreen },
			{ Color32.ParseInvariant("#FF00CC00"), NoteColor.Green },
			{ Color32.ParseInvariant("#FF80E680"), NoteColor.LightGreen },
			{ Color32.ParseInvariant("#FFCCF6CC"), NoteColor.PaleGreen },
			{ Color32.ParseInvariant("#FF0060A6"), NoteColor.DarkBlue },
			{ Color32.ParseInvariant("#FF0080FF"), NoteColor.Blue },
			{ Color32.ParseInvariant("#FF80BFFF"), NoteColor.LightBlue },
			{ Color32.ParseInvariant("#FFCCE6FF"), NoteColor.PaleBlue },
			{ Color32.ParseInvariant("#FF502184"), NoteColor.DarkPurple },
			{ Color32.ParseInvariant("#FF8033CC"), NoteColor.Purple },
			{ Color32.ParseInvariant("#FFBF99E5"), NoteColor.LightPurple },
			{ Color32.ParseInvariant("#FFE6D6F5"), NoteColor.PalePurple },
			{ Color32.ParseInvariant("#FF640046"), NoteColor.DarkViolet },
			{ Color32.ParseInvariant("#FF990066"), NoteColor.Violet },
			{ Color32.ParseInvariant("#FFCC80B2"), NoteColor.LightViolet },
			{ Color32.ParseInvariant("#FFEBCCE0"), NoteColor.PaleViolet },
		}.AsReadOnly();
	}

	/// <summary>
	/// Grouping of notes with a given note style, used to optimize invocations of the API
	/// for bulk updating notes by first sorting them in groups according to their associated
	/// <see cref="NoteStyleDto"/>.
	/// </summary>
	public sealed class NotesWithNoteStyle
	{
		/// <summary>
		/// The note style shared by all notes in this group.
		/// </summary>
		public NoteStyleDto Style { get; set; }

		/// <summary>
		/// The list of note ids with the associated <see cref="Style"/>.
		/// </summary>
		public IReadOnlyList<string> NoteIds { get; set; }
	}
}
