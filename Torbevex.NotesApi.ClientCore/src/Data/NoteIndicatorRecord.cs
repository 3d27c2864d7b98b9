/*
 * Lookup row giving an integer indicator id a required name capped at 50 characters.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteIndicatorRecord
	{
		[Key]
		public int NoteIndicatorId { get; set; }
		[Required]
		[StringLength(50)]
		[Ascii]
		public string Name { get; set; }
	}
}
