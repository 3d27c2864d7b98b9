// Stands in for Lorvinix.Sync.Client.SyncV2Client (outside sync library): the ISyncClient that a SyncManager runs
// for a SyncClient (the item-sync protocol of JsonSyncService).
using System;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility.Threading;

namespace Lorvinix.Sync.Client
{
	public sealed class SyncV2Client : ISyncClient
	{
		public SyncV2Client(SyncClient client)
		{
			m_client = client ?? throw new ArgumentNullException(nameof(client));
			m_client.UploadRequested += (sender, e) => SyncUploadRequested?.Invoke(this, EventArgs.Empty);
			m_client.DownloadRequested += (sender, e) => SyncDownloadRequested?.Invoke(this, EventArgs.Empty);
			m_syncLock = new SemaphoreSlim(1);
		}

		public string ShortName => m_client.Service.ServiceName;

		public event EventHandler SyncDownloadRequested;

		public event EventHandler SyncUploadRequested;

		public async Task<SyncResult> SyncAsync(SyncPurpose purpose, SyncRestrictions restrictions, IWorkState workState)
		{
			await m_syncLock.WaitAsync().ConfigureAwait(false);
			try
			{
				return await m_client.SyncAsync(purpose, restrictions, workState).ConfigureAwait(false);
			}
			finally
			{
				m_syncLock.Release();
			}
		}

		readonly SyncClient m_client;
		readonly SemaphoreSlim m_syncLock;
	}
}
