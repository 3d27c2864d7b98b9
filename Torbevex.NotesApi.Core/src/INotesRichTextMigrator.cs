using System.Threading;
using System.Threading.Tasks;
using Lorvinix.Documents.Contracts.NotesDocs.V3;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Turns the content of a legacy notes-document item into Notes API rich text (null for none).
	/// </summary>
	public interface INotesRichTextMigrator
	{
		Task<string> MigrateRichTextAsync(NotesItemRevisionData notesItem, CancellationToken cancellationToken);
	}
}
