// Stands in for Lorvinix.Sync.Client.ISyncClient (outside sync library): a client that syncs one kind of item with its server; the SyncManager runs it.
using System;
using System.Threading.Tasks;
using Libronix.Utility.Threading;

namespace Lorvinix.Sync.Client
{
	public interface ISyncClient
	{
		/// <summary>
		/// A short name of the client (used in logs and status reports).
		/// </summary>
		string ShortName { get; }

		/// <summary>
		/// Raised when the client knows that the server has changes to download.
		/// </summary>
		event EventHandler SyncDownloadRequested;

		/// <summary>
		/// Raised when local changes are waiting to be uploaded.
		/// </summary>
		event EventHandler SyncUploadRequested;

		/// <summary>
		/// Syncs; never runs two syncs of one client at the same time.
		/// </summary>
		Task<SyncResult> SyncAsync(SyncPurpose purpose, SyncRestrictions restrictions, IWorkState workState);
	}
}
