/*
 * Row recording one upload: an ASCII upload id of up to 50 characters and a date-time string under
 * the DateTimeUtc attribute.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class SyncUploadRecord
	{
		[Key]
		public long SyncUploadId { get; set; }
		[Required, StringLength(50), Ascii]
		public string? UploadId { get; set; }
		[Required, DateTimeUtc]
		public string? UtcDateTime { get; set; }
	}
}
