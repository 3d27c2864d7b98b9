/*
 * Row storing one key and value pair of ASCII strings, with keys up to 50 characters and values up
 * to 100.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class SyncPropertyRecord
	{
		[Key]
		public long SyncPropertyId { get; set; }
		[Required, StringLength(50), Ascii]
		public string? Key { get; set; }
		[Required, StringLength(100), Ascii]
		public string? Value { get; set; }
	}
}
