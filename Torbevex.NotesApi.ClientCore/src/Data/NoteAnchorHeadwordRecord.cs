/*
 * Data row pairing a note's anchor index with a language id and headword text.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteAnchorHeadwordRecord
	{
		[Key]
		public long NoteAnchorHeadwordId { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
		public int LanguageId { get; set; }
		/// <summary>
		/// The headword must be non-null, non-empty and at most 65535 characters.
		/// </summary>
		[Required]
		[StringLength(65535)]
		public string FoldedHeadword { get; set; }
	}
}
