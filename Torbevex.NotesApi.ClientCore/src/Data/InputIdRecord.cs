/*
 * Maps a numeric key to an input id string of up to 191 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class InputIdRecord
	{
		[Key] public int InputIdId { get; set; }
		[Required, StringLength(191)] public string InputId { get; set; }
	}
}
