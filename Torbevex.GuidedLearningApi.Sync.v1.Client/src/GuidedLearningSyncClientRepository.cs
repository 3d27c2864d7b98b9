/*
 * Adapts the string-keyed sync base repository to SyncId values. Each sealed override of a
 * string-based Core method parses its IDs with SyncId.Parse and forwards them to the matching
 * abstract SyncId-typed overload, while download error IDs travel the other way through Render.
 * Subclasses therefore implement only the typed overloads and never handle raw ID strings. A
 * malformed or null ID makes Parse throw before any typed overload sees it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Implementation of ISyncClientRepository that implements a strongly-typed internal API.
	/// </summary>
	public abstract class GuidedLearningSyncClientRepository : SyncClientRepository
	{
		// ---- client repository ----
		protected abstract void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time);
		public bool HasDocument(string docId) => HasDocumentCore(docId);
		public ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutId() => GetDocumentsWithoutIdCore();
		protected abstract void SetSyncIdForItemCore(long internalId, SyncId syncId, long version);
		protected abstract ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds);
		protected abstract void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId);
		protected abstract SyncItemState SetItemAsSyncedCore(SyncId parsedId, long version, int epoch, string uploadId);
		protected abstract bool HasDocumentCore(string docId);
		protected abstract ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore();
		protected abstract ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore();

		protected sealed override SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId)
		{
			return SetItemAsSyncedCore(SyncId.Parse(syncId), version, epoch, uploadId);
		}

		protected sealed override void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId)
		{
			// Select is lazy, so each ID is parsed only when the subclass enumerates the sequence.
			// An invalid ID therefore throws ArgumentException at that point, and enumerating
			// twice parses twice.
			SetItemsAsSubmitErrorCore(syncIds.Select(SyncId.Parse), uploadId);
		}

		protected sealed override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds)
		{
			return GetRequestedItemsCore(syncIds.Select(SyncId.Parse));
		}

		protected sealed override void SetSyncIdForItemCore(long internalId, string syncId, long version)
		{
			SetSyncIdForItemCore(internalId, SyncId.Parse(syncId), version);
		}

		protected sealed override void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time)
		{
			var items = syncIds.Select(SyncId.Parse);
			StoreUploadCore(uploadId, items, time);
		}

		protected sealed override ReadOnlyCollection<string> GetDownloadErrorItemIdsCore()
		{
			// Renders each ID back to string form: a progress ID for document "abc" becomes
			// "abc/progress", and a heading ID stays "abc".
			return GetDownloadErrorItemSyncIdsCore().Select(x => x.Render()).ToReadOnlyCollection();
		}
	}
}
