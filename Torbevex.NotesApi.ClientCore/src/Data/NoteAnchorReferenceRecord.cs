/*
 * Data row tying a note's anchor index and data type to a pair of byte sort keys, a start and a
 * past-end key, both required.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteAnchorReferenceRecord
	{
		[Key]
		public long NoteAnchorReferenceId { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
		public int DataTypeId { get; set; }
		[Required]
		public byte[] StartSortKey { get; set; }
		[Required]
		public byte[] PastEndSortKey { get; set; }
	}
}
