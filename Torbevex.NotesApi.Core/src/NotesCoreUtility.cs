using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Shared helpers of the Notes API: ids, roles, kinds, styles, references, folded text and text-range lookups.
	/// </summary>
	public static class NotesCoreUtility
	{
		/// <summary>
		/// A new external id or revision token: 32 lowercase hex digits.
		/// </summary>
		public static string CreateGuidString() => Guid.NewGuid().ToString("N");

		public static SyncId CreateSyncId(long docId, SyncItemKind kind) => new SyncId(docId.ToString(CultureInfo.InvariantCulture), kind);

		/// <summary>
		/// The numeric note or notebook id of a sync id made by CreateSyncId.
		/// </summary>
		public static long GetDocId(this SyncId syncId) => long.Parse(syncId.DocId, NumberStyles.None, CultureInfo.InvariantCulture);

		public static Guid CreateDocumentIdFromExternalId(this string externalId) => Guid.ParseExact(externalId, "N");

		public static RoleId MapRole(this Role? role)
		{
			if (role is null || role.Value == Role.Owner)
				return RoleId.Owner;
			if (role.Value == Role.Editor)
				return RoleId.Editor;
			if (role.Value == Role.Viewer)
				return RoleId.Viewer;
			return RoleId.None;
		}

		public static Role MapRole(this RoleId roleId) => roleId switch
		{
			RoleId.Owner => Role.Owner,
			RoleId.Editor => Role.Editor,
			RoleId.Viewer => Role.Viewer,
			_ => Role.None,
		};

		public static NoteKindId MapNoteKind(this NoteKind kind) => NotesApiUtility.MapNoteKind(kind);

		public static NoteKind MapNoteKind(this NoteKindId kindId) => NotesApiUtility.MapNoteKind(kindId);

		/// <summary>
		/// The stored style name: the highlight, then ':' and the markup style when there is one (the inverse of
		/// NotesDataUtility.MapToNoteStyle).
		/// </summary>
		public static string GetInternalNoteStyleName(this NoteHighlight highlight, string markupStyle) =>
			string.IsNullOrEmpty(markupStyle) ? highlight.ToString() : highlight + ":" + markupStyle;

		/// <summary>
		/// A markup style is a non-empty name of printable ASCII without ':' (which separates it from the highlight).
		/// </summary>
		public static bool IsValidMarkupStyle(string markupStyle)
		{
			if (string.IsNullOrEmpty(markupStyle) || markupStyle.Length > NotesApiUtility.MaxMarkupStyleLength)
				return false;
			foreach (var ch in markupStyle)
			{
				if (ch < '!' || ch > '~' || ch == ':')
					return false;
			}
			return true;
		}

		/// <summary>
		/// The Bible data types references are sorted and matched in when the user has no preference.
		/// </summary>
		public static IReadOnlyList<string> DefaultBibleDataTypeNames { get; } = new[] { c_bibleDataTypeName };

		/// <summary>
		/// The Bible data type used for a book; every book shares one versification here.
		/// </summary>
		public static string GetBibleDataTypeNameForBibleBook(int bookNumber) => c_bibleDataTypeName;

		/// <summary>
		/// The data type of a raw reference such as "bible+esv.43.3.16" (the part before the first '.').
		/// </summary>
		public static string GetAnchorDataTypeName(string rawReference)
		{
			var dot = rawReference.IndexOf('.');
			return dot == -1 ? rawReference : rawReference.Substring(0, dot);
		}

		/// <summary>
		/// The book number of a raw Bible reference such as "bible+esv.43.3.16" (43); null for other references.
		/// </summary>
		public static int? GetBibleBookNumber(string rawReference)
		{
			if (rawReference is null)
				return null;
			var parts = rawReference.Split('.', '-');
			if (parts.Length < 2 || !(parts[0] == c_bibleDataTypeName || parts[0].StartsWith(c_bibleDataTypeName + "+", StringComparison.Ordinal)))
				return null;
			return int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out var book) ? book : default(int?);
		}

		/// <summary>
		/// Personal books (made by the user) have ids starting with "PBB:"; they have no published versions.
		/// </summary>
		public static bool IsPersonalResourceId(string resourceId) => resourceId != null && resourceId.StartsWith("PBB:", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// The case-folded plain text of rich text, for searching; null for null.
		/// </summary>
		public static async Task<string> GetFoldedContentAsync(string richText, INotesDigitalLibraryService digitalLibraryService, Logger logger, CancellationToken cancellationToken)
		{
			if (richText is null)
				return null;
			string plainText;
			try
			{
				plainText = await digitalLibraryService.ConvertRichTextXmlToPlainTextAsync(richText, cancellationToken).ConfigureAwait(false);
			}
			catch (Exception exception) when (!(exception is OperationCanceledException))
			{
				logger?.Warn("Could not convert note rich text to plain text: {0}", exception.Message);
				plainText = richText;
			}
			return StringUtility.FoldCase(plainText ?? "");
		}

		public static bool ShouldGetTextRangeLookupsForNotes(ICollection<NoteField> fields, NoteAnchorSettings anchorSettings) =>
			fields is object && anchorSettings is object && fields.Contains(NoteField.Anchors) && (anchorSettings.TextRangeTargetFields || anchorSettings.TextRangeReferenceField);

		/// <summary>
		/// Sets the text-range lookups found for a note on its anchors, by anchor index.
		/// </summary>
		public static void ApplyTextRangeLookupsForNotes(Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>> textRangeLookupsByNoteId, long noteId, NoteDto note)
		{
			if (textRangeLookupsByNoteId is null || note?.Anchors is null || !textRangeLookupsByNoteId.TryGetValue(noteId, out var lookups))
				return;
			foreach (var (anchorIndex, lookup) in lookups)
			{
				if (anchorIndex >= 0 && anchorIndex < note.Anchors.Count && note.Anchors[anchorIndex].TextRange is { } textRange)
					textRange.Lookup = lookup;
			}
		}

		/// <summary>
		/// The partition to work on: (index, count), one partition of everything when unset.
		/// </summary>
		public static (int PartitionIndex, int PartitionCount) GetPartitionRange(this UpdateAnchorsRepositorySettings settings) =>
			(settings.PartitionIndex ?? 0, settings.PartitionCount ?? 1);

		private const string c_bibleDataTypeName = "bible";
	}
}
