/*
 * Data row linking a note's anchor index to a data type, an optional book number, a sort key and a
 * reference string.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteAnchorFacetReferenceRecord
	{
		[Key]
		public long NoteAnchorFacetReferenceId { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
		public int DataTypeId { get; set; }
		public int? BibleBook { get; set; }
		/// <summary>
		/// Validation rejects a null sort key, while Reference may be null.
		/// </summary>
		[Required]
		public byte[] SortKey { get; set; }
		public string Reference { get; set; }
	}
}
