/*
 * Row for a tag: its text and a folded form, each required and 100 characters at most.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class TagRecord
	{
		[Key]
		public int TagId { get; set; }
		[Required, StringLength(100)]
		public string? Text { get; set; }
		[Required, StringLength(100)]
		public string? FoldedText { get; set; }
	}
}
