/*
 * Builds note paging keys for each sort kind, each holding only the fields that sort needs, and
 * turns them into a nine-part encoded string and back through NotesKeyEncoding. Parts left unset
 * travel as null, except Rank, which is always written as a number (0 when unset).
 */
using System;
using System.Globalization;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Where a page of notes resumes: the sort value and note id of the first note of the next page (with the filter it was
	/// made under). It travels as the API's opaque note key string.
	/// </summary>
	public sealed class NoteKey
	{
		/// <summary>
		/// The kind text is the first encoded part, and TryParse accepts any kind text, so the kind
		/// is what tells a reader which of the other fields matter.
		/// </summary>
		public static NoteKey CreateForNoteId(long noteId) => new NoteKey("id", noteId);

		public static NoteKey CreateForCreatedDesc(string createdDate, long noteId) => new NoteKey("createdDesc", noteId) { CreatedDate = createdDate };

		public static NoteKey CreateForCreatedAsc(string createdDate, long noteId) => new NoteKey("createdAsc", noteId) { CreatedDate = createdDate };

		public static NoteKey CreateForModifiedDesc(string modifiedDate, long noteId) => new NoteKey("modifiedDesc", noteId) { ModifiedDate = modifiedDate };

		public static NoteKey CreateForModifiedAsc(string modifiedDate, long noteId) => new NoteKey("modifiedAsc", noteId) { ModifiedDate = modifiedDate };

		public static NoteKey CreateForPlacement(string notebookId, long rank, long noteId) => new NoteKey("placement", noteId) { NotebookId = notebookId, Rank = rank };

		public static NoteKey CreateForReference(string filter, byte[] referenceSortKey, long noteId) => new NoteKey("reference", noteId) { Filter = filter, ReferenceSortKey = referenceSortKey };

		public static NoteKey CreateForTextRange(string filter, int? textRangeOffset, long noteId) => new NoteKey("textRange", noteId) { Filter = filter, TextRangeOffset = textRangeOffset };

		public string Kind { get; }

		public long NextNoteId { get; }

		public string CreatedDate { get; private set; }

		public string ModifiedDate { get; private set; }

		public string NotebookId { get; private set; }

		public long Rank { get; private set; }

		public string Filter { get; private set; }

		public byte[] ReferenceSortKey { get; private set; }

		public int? TextRangeOffset { get; private set; }

		/// <summary>
		/// The part order here (kind, id, created, modified, notebook, rank, filter, sort key,
		/// offset) is the order TryParse reads back by index, so both must change together; the
		/// byte sort key travels as Base64.
		/// </summary>
		public override string ToString() => NotesKeyEncoding.Encode(Kind, NextNoteId.ToString(CultureInfo.InvariantCulture), CreatedDate, ModifiedDate, NotebookId,
			Rank.ToString(CultureInfo.InvariantCulture), Filter, ReferenceSortKey is null ? null : Convert.ToBase64String(ReferenceSortKey),
			TextRangeOffset?.ToString(CultureInfo.InvariantCulture));

		/// <summary>
		/// Reads a key made by ToString; null if the text is not one.
		/// </summary>
		public static NoteKey TryParse(string text)
		{
			var parts = NotesKeyEncoding.TryDecode(text, 9);
			// Both the note id and the rank must parse as integers; the rank is never null,
			// because ToString always writes it.
			if (parts is null || !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var noteId) ||
				!long.TryParse(parts[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out var rank))
				return null;
			// Malformed Base64 in the sort key part, or offset text that is not a number, raises
			// FormatException, which makes the result null.
			try
			{
				return new NoteKey(parts[0], noteId)
				{
					CreatedDate = parts[2],
					ModifiedDate = parts[3],
					NotebookId = parts[4],
					Rank = rank,
					Filter = parts[6],
					ReferenceSortKey = parts[7] is null ? null : Convert.FromBase64String(parts[7]),
					TextRangeOffset = parts[8] is null ? default(int?) : int.Parse(parts[8], CultureInfo.InvariantCulture),
				};
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// Private, so keys come only from the factories and TryParse, which set the optional
		/// fields afterwards through the private setters.
		/// </summary>
		private NoteKey(string kind, long noteId)
		{
			Kind = kind;
			NextNoteId = noteId;
		}
	}
}
