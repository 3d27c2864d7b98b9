/*
 * Row pairing a note style key with a required name of up to 191 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteStyleRecord
	{
		[Key]
		public int NoteStyleId { get; set; }
		[Required, StringLength(191)]
		public string? Name { get; set; }
	}
}
