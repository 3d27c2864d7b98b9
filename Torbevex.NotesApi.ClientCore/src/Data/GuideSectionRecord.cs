/*
 * Maps a numeric key to a guide section string of up to 50 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class GuideSectionRecord
	{
		[Key] public int GuideSectionId { get; set; }
		[Required, StringLength(50)] public string GuideSection { get; set; }
	}
}
