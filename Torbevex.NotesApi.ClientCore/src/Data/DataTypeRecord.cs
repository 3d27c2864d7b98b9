/*
 * Maps a numeric key to an ASCII data type name of up to 50 characters.
 */
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class DataTypeRecord
	{
		[Key] public int DataTypeId { get; set; }
		[Required, StringLength(50), Ascii] public string Name { get; set; }
	}
}
