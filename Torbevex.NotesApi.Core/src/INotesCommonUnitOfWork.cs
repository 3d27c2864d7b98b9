/*
 * Note reads, sync-item creation and updates, revision writes and notebook rank lookups all run on
 * one instance, which the repository hands out from StartUnitOfWorkAsync. FinishAsync is the last
 * call before the instance is disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// One transaction over notes: reads and sync-item writes that FinishAsync commits together (disposing without it rolls back).
	/// </summary>
	public interface INotesCommonUnitOfWork : IDisposable
	{
		/// <summary>
		/// Notes are named by string external ids here, and fields picks which parts come back.
		/// </summary>
		Task<IReadOnlyList<GetNoteResponse>> GetNotesAsync(IReadOnlyList<string> externalIds, ICollection<NoteField> fields, NoteAnchorSettings anchorSettings, bool includeHidden, CancellationToken cancellationToken);

		Task<GetSyncItemResponse> GetNoteSyncItemAsync(long noteId, SyncItemKind kind, CancellationToken cancellationToken);

		Task<SyncItemDto> CreateNoteSyncItemAsync(NoteHeadingDto heading, CancellationToken cancellationToken);

		Task<bool> TryUpdateNoteSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken);

		Task SetNoteRevisionAsync(string externalId, string revision, CancellationToken cancellationToken);

		/// <summary>
		/// The notebook is named by a string here, while each rank is paired with a long note id.
		/// </summary>
		Task<List<(long NoteId, long Rank)>> GetNotebookNoteRanksAsync(string notebookId, CancellationToken cancellationToken);

		Task FinishAsync(CancellationToken cancellationToken);
	}
}
