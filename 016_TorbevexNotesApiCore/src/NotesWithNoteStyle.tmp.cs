using System.Collections.Generic;
using Torbevex.NotesApi.v1;
namespace Torbevex.NotesApi.Core
{
	public sealed class NotesWithNoteStyle
	{
		public NoteStyleDto Style { get; set; }
		public IReadOnlyList<string> NoteIds { get; set; }
	}
}
