/*
 * The members fall into four groups: note reads and sync-item writes that go through a unit of
 * work from StartUnitOfWorkAsync; notebook lookups, titles, sync items, revisions and connections,
 * which act on the repository directly; markup queries over offset ranges of one resource version;
 * and resource-version and anchor upkeep. Anchor upkeep takes long record ids while notes are
 * otherwise named by string external ids, and GetNoteRecordIdsAsync returns a dictionary from
 * string ids to long values that bridges the two.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The store behind a Notes API: notes (through units of work), notebooks, markup, styles, tags, resources and anchors.
	/// </summary>
	public interface INotesCommonRepository
	{
		int UserId { get; }

		/// <summary>
		/// The returned unit of work is IDisposable, so the caller owns it and must dispose it.
		/// </summary>
		Task<INotesCommonUnitOfWork> StartUnitOfWorkAsync(CancellationToken cancellationToken);

		Task<FindNotesResponse> FindNotesAsync(FindNotesRequest request, CancellationToken cancellationToken);

		Task<GetNotebookResponse> GetNotebookAsync(string externalId, ICollection<NotebookField> fields, bool includeHidden, CancellationToken cancellationToken);

		Task<FindNotebooksResponse> FindNotebooksAsync(FindNotebooksRequest request, CancellationToken cancellationToken);

		Task<string> GetUniqueNotebookTitleAsync(long? notebookId, string notebookTitle, NotesApiLocale locale, CancellationToken cancellationToken);

		Task<SyncItemDto> CreateNotebookSyncItemAsync(NotebookHeadingDto heading, CancellationToken cancellationToken);

		Task<GetSyncItemResponse> GetNotebookSyncItemAsync(long notebookId, SyncItemKind kind, CancellationToken cancellationToken);

		/// <summary>
		/// The bool result reports whether the update took place, so callers have to check it.
		/// </summary>
		Task<bool> TryUpdateNotebookSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken);

		Task SetNotebookRevisionAsync(string externalId, string revision, CancellationToken cancellationToken);

		Task SetNotebookConnectionAsync(string externalId, RoleId roleId, CancellationToken cancellationToken);

		/// <summary>
		/// Ranges here are start/end offset pairs, not the (offset, length) pairs that
		/// MilestonesData returns, so convert before passing milestone ranges in. Results are paged
		/// by limit and the nullable next value.
		/// </summary>
		Task<GetNotesMarkupResponse> GetNotesMarkupForRangesAsync(string resourceId, string resourceVersion, int limit, int? next, ICollection<(int StartOffset, int EndOffset)> ranges, ICollection<NotesMarkupSource> sources, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, CancellationToken cancellationToken);

		/// <summary>
		/// Reads from one start offset instead of a set of ranges, with backward choosing the
		/// direction.
		/// </summary>
		Task<GetNotesMarkupResponse> GetSubsequentNotesMarkupAsync(string resourceId, string resourceVersion, int limit, int? next, int startOffset, bool backward, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, CancellationToken cancellationToken);

		Task<IReadOnlyList<NotesWithNoteStyle>> GetNotesWithNoteStylesAsync(IReadOnlyList<NoteStyleDto> styles, CancellationToken cancellationToken);

		Task<IReadOnlyList<string>> AutocompletePlainTagsAsync(string foldedText, int limit, CancellationToken cancellationToken);

		Task<IReadOnlyList<string>> GetResourceIdsAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Takes (resource id, version) tuples, the same shape that GetResourceVersionsAsync on the
		/// digital library service returns. The int result is a count.
		/// </summary>
		Task<int> SetCurrentResourceVersionsAsync(IReadOnlyList<(string resourceId, string version)> resourceTuples, CancellationToken cancellationToken);

		Task<IReadOnlyDictionary<string, long>> GetNoteRecordIdsAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken);

		/// <summary>
		/// Takes long record ids, not the string note ids that callers of INotesApiCore pass.
		/// </summary>
		Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<long> noteIds, CancellationToken cancellationToken);

		/// <summary>
		/// Takes UpdateAnchorsRepositorySettings, a different type from the UpdateAnchorsSettings
		/// on INotesApiCore.
		/// </summary>
		Task<int> UpdateAnchorsAsync(UpdateAnchorsRepositorySettings settings, CancellationToken cancellationToken);
	}
}
