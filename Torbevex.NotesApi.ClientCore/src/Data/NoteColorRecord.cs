/*
 * Lookup row mapping an integer color id to a required name of at most 50 characters.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteColorRecord
	{
		[Key]
		public int NoteColorId { get; set; }
		[Required]
		[StringLength(50)]
		[Ascii]
		public string Name { get; set; }
	}
}
