/*
 * Data row tying a note's anchor index to one resource version, with integer Offset and PastEnd
 * positions inside it.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteAnchorTextRangeRecord
	{
		[Key]
		public long NoteAnchorTextRangeId { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
		public int ResourceIdId { get; set; }
		public long ResourceVersionId { get; set; }
		public int Offset { get; set; }
		public int PastEnd { get; set; }
	}
}
