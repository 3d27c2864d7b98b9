/*
 * Builds the markup response for requested text ranges. For each request range it keeps the
 * markups that intersect it, groups them by note kind, and converts each group into one
 * VisualFilterMarkupsDto through a VisualFilterMarkupsBuilder labelled for web notes or web
 * highlights. Only MarkupTextRanges is set on the result, so Error and MarkupsAndIds are left out
 * when serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torbevex.NotesApi.v1;
using Libronix.Utility;
using TalsaRex.v1.Models.LibApi;

namespace TalsaRex.v1
{
	public static class VisualFilterMarkupUtility
	{
		/// <summary>
		/// Results follow the order of requestRanges, and a markup that intersects two ranges is
		/// included under both. GroupBy orders the kinds by their first intersecting markup. A
		/// range with no intersecting markups gets an empty MarkupsAndIds.
		/// </summary>
		public static VisualFilterMarkupsCollectionDto CreateVisualFilterMarkups(IReadOnlyList<MarkupData> markups, IReadOnlyList<NotesMarkupRangeDto> requestRanges, ICustomStyleMarkupProvider customStyleMarkupProvider)
		{
			return new VisualFilterMarkupsCollectionDto
			{
				MarkupTextRanges = EnumerableUtility.ToReadOnlyCollection(requestRanges
					.Select(requestRange => new VisualFilterMarkupTextRangesDto
					{
						Offset = requestRange.Offset.Value,
						Length = requestRange.Length.Value,
						MarkupsAndIds = EnumerableUtility.ToReadOnlyCollection(markups
							.Where(x => x.Intersects(requestRange))
							.GroupBy(x => x.NoteKind)
							.Select(x => CreateVisualFilterMarkups(x, customStyleMarkupProvider))),
					})),
			};
		}

		/// <summary>
		/// Only Note and Highlight are handled; any other kind among the intersecting markups
		/// throws and fails the whole call.
		/// </summary>
		private static VisualFilterMarkupsDto CreateVisualFilterMarkups(IGrouping<NoteKind, MarkupData> noteKindGroup, ICustomStyleMarkupProvider customStyleMarkupProvider)
		{
			if (noteKindGroup.Key == NoteKind.Note)
				return CreateVisualFilterMarkupsForWebNotes(noteKindGroup, customStyleMarkupProvider);
			else if (noteKindGroup.Key == NoteKind.Highlight)
				return CreateVisualFilterMarkupsForWebHighlights(noteKindGroup, customStyleMarkupProvider);
			else
				throw new InvalidOperationException($"Unsupported NoteKind: {noteKindGroup.Key}");
		}

		/// <summary>
		/// Adds the markups in group order before ToDto; differs from the highlight version only in
		/// its two label strings.
		/// </summary>
		private static VisualFilterMarkupsDto CreateVisualFilterMarkupsForWebNotes(IEnumerable<MarkupData> markups, ICustomStyleMarkupProvider customStyleMarkupProvider)
		{
			VisualFilterMarkupsBuilder builder = new("WebNotes", "WebNote", customStyleMarkupProvider);
			foreach (MarkupData markup in markups)
				builder.AddMarkup(markup);
			return builder.ToDto();
		}

		private static VisualFilterMarkupsDto CreateVisualFilterMarkupsForWebHighlights(IEnumerable<MarkupData> markups, ICustomStyleMarkupProvider customStyleMarkupProvider)
		{
			VisualFilterMarkupsBuilder builder = new("WebHighlights", "WebHighlight", customStyleMarkupProvider);
			foreach (MarkupData markup in markups)
				builder.AddMarkup(markup);
			return builder.ToDto();
		}
	}
}
