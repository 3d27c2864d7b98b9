/*
 * Maps a numeric key to an ASCII language name of up to 10 characters.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class LanguageRecord
	{
		[Key] public int LanguageId { get; set; }
		[Required, StringLength(10), Ascii] public string Name { get; set; }
	}
}
