/*
 * Row giving each ASCII resource id string, 48 characters at most, an integer key.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class ResourceIdRecord
	{
		[Key]
		public int ResourceIdId { get; set; }
		[Required, StringLength(48), Ascii]
		public string? ResourceId { get; set; }
	}
}
