/*
 * Reads and updates per-item sync state in the SQLite SyncItems table, where each item is keyed by
 * the SyncDocId and Kind parsed from a sync id string. Each method opens its own connector, so no
 * connection or transaction is shared between calls. Items from an upload move from Submitting or
 * Submitted to SubmitError, and items past an epoch move from Submitted or Synced back to
 * Modified. Both integrate methods pass their items to DoIntegrateItemsAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Provides a SQLite-based notes repository.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Returns only those requested ids that have a SyncItems row, rebuilt from the row's
		/// SyncDocId and Kind; empty input gives an empty list without running a query.
		/// </summary>
		public async Task<IReadOnlyList<string>> HasRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken)
		{
			using (var cn = OpenConnector())
			{
				var requestedItems = new List<string>();

				// Batching limits how many parameters a single statement uses.
				foreach (var batch in syncIds.EnumerateBatches(c_maxCachedWordNumberCount))
				{
					var parsedSyncIds = batch.Select(SyncId.Parse).ToList();
					// A batch of two yields "(s.SyncDocId = @SyncDocId0 and s.Kind = @Kind0) or
					// (s.SyncDocId = @SyncDocId1 and s.Kind = @Kind1)"; the index ties each pair
					// of parameters to its own id.
					var sql = @"
							select s.SyncDocId, s.Kind
							from SyncItems s
							where " + string.Join(" or ", parsedSyncIds.Select((_, index) => StringUtility.FormatInvariant("(s.SyncDocId = @SyncDocId{0} and s.Kind = @Kind{0})", index))) + ";";
					// The SQL text changes with the batch size, which is why the non-cached query
					// call is used here.
					requestedItems.AddRange(cn.EnumerateNoCache<(string SyncDocId, SyncItemKind Kind)>(sql, parsedSyncIds.SelectMany((x, index) => new (string, object)[] { ($"SyncDocId{index}", x.DocId), ($"Kind{index}", x.Kind) })).Select(x => new SyncId(x.SyncDocId, x.Kind).ToString()));
				}

				return requestedItems;
			}
		}

		public async Task MarkItemsAsSubmitErrorAsync(IEnumerable<string> syncIds, string uploadId, CancellationToken cancellationToken)
		{
			var parsedSyncIds = syncIds.Select(SyncId.Parse).ToList();
			// Empty input returns before any connection is opened.
			if (parsedSyncIds.Count == 0)
				return;

			using (var cn = OpenConnector())
			using (cn.BeginTransaction())
			{
				// Cancellation throws inside the open transaction, before the commit is reached.
				foreach (var syncId in parsedSyncIds)
				{
					cancellationToken.ThrowIfCancellationRequested();
					// Only rows from the given upload that are still Submitting or Submitted
					// change, so rows already Synced or Modified keep their state.
					cn.Execute(@"
							update SyncItems set SyncState = @SyncStateSubmitError
							where LastUploadId = @UploadId and SyncState in (@SyncStateSubmitting, @SyncStateSubmitted) and SyncDocId = @SyncDocId and Kind = @Kind;",
						("SyncStateSubmitError", SyncItemState.SubmitError),
						("SyncStateSubmitting", SyncItemState.Submitting),
						("SyncStateSubmitted", SyncItemState.Submitted),
						("UploadId", uploadId), ("SyncDocId", syncId.DocId), (nameof(SyncId.Kind), syncId.Kind));
				}

				cn.CommitTransaction();
			}
		}

		public async Task MarkItemsAsModifiedAfterEpochAsync(int? epoch, CancellationToken cancellationToken)
		{
			using (var cn = OpenConnector())
			{
				// A null epoch drops the where filter, so every row is affected. Rows keep their
				// SyncDocId, so they are submitted again under the same ids.
				cn.Execute($@"
					update SyncItems set SyncState = @SyncStateModified
					where {(epoch == null ? "" : "Epoch > @Epoch and")} (SyncState = @SyncStateSubmitted or SyncState = @SyncStateSynced);",
					("Epoch", epoch), ("SyncStateModified", SyncItemState.Modified), ("SyncStateSubmitted", SyncItemState.Submitted), ("SyncStateSynced", SyncItemState.Synced));
			}
		}

		public async Task<bool> HasItemsWithSubmitErrorAsync(CancellationToken cancellationToken)
		{
			using (var cn = OpenConnector())
			{
				// A count above zero means at least one item is in SubmitError.
				return cn.QueryFirstOrDefault<long>(@"
					select count(1)
					from SyncItems
					where SyncState = @SyncState;",
					("SyncState", SyncItemState.SubmitError)) > 0;
			}
		}

		public async Task<bool> HasItemsWithDownloadErrorAsync(CancellationToken cancellationToken)
		{
			using (var cn = OpenConnector())
			{
				return cn.QueryFirstOrDefault<long>(@"
					select count(1)
					from SyncItems
					where SyncState = @SyncState;",
					("SyncState", SyncItemState.DownloadError)) > 0;
			}
		}

		public async Task IntegrateItemAsync(SyncItemDto syncItem, string conflictUploadId, CancellationToken cancellationToken)
		{
			// The single item is wrapped in a one-element array so it takes the same path as a
			// batch.
			await DoIntegrateItemsAsync(new[] { syncItem }, conflictUploadId, cancellationToken).ConfigureAwait(false);
		}

		public async Task IntegrateItemsAsync(IEnumerable<SyncItemDto> syncItems, string conflictUploadId, CancellationToken cancellationToken)
		{
			await DoIntegrateItemsAsync(syncItems, conflictUploadId, cancellationToken).ConfigureAwait(false);
		}
	}
}
