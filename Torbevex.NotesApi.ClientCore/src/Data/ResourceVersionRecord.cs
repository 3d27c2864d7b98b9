/*
 * Row for one resource version: an ASCII resource id, a version string under the DateTimeUtc
 * attribute, and a current flag.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class ResourceVersionRecord
	{
		[Key]
		public long ResourceVersionId { get; set; }
		[Required, StringLength(48), Ascii]
		public string? ResourceId { get; set; }
		[Required, DateTimeUtc]
		public string? Version { get; set; }
		public bool IsCurrent { get; set; }
	}
}
