// Stands in for Lorvinix.Sync.Client.SyncManager (outside sync library): runs the sync clients on a background
// thread: all of them every SyncDownloadInterval (to download), one when it asks to upload or download, and all
// of them on SyncNow. Requests for one client wait in a queue, one entry per client; each sync's outcome is
// reported through ClientSuccess or ClientExceptionHandled.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;

namespace Lorvinix.Sync.Client
{
	public sealed class SyncManager : IDisposable
	{
		public SyncManager()
		{
			m_lock = new object();
			m_clients = new List<ISyncClient>();
			m_pending = new List<KeyValuePair<ISyncClient, SyncPurpose>>();
			m_cancellationSource = new CancellationTokenSource();
			SyncDownloadInterval = TimeSpan.FromMinutes(5);
		}

		/// <summary>
		/// How often all clients download.
		/// </summary>
		public TimeSpan SyncDownloadInterval { get; set; }

		public SyncManagerState State
		{
			get { lock (m_lock) return m_state; }
		}

		public ReadOnlyCollection<ISyncClient> Clients
		{
			get { lock (m_lock) return m_clients.ToList().AsReadOnly(); }
		}

		public event EventHandler<ClientSuccessEventArgs> ClientSuccess;

		public event EventHandler<ClientExceptionHandledEventArgs> ClientExceptionHandled;

		public void AddClient(ISyncClient client)
		{
			if (client == null)
				throw new ArgumentNullException(nameof(client));
			lock (m_lock)
				m_clients.Add(client);
			client.SyncUploadRequested += OnClientSyncUploadRequested;
			client.SyncDownloadRequested += OnClientSyncDownloadRequested;
		}

		/// <summary>
		/// Starts the background thread.
		/// </summary>
		public void Start()
		{
			lock (m_lock)
			{
				if (m_state != SyncManagerState.NotStarted)
					throw new InvalidOperationException("The sync manager was already started.");
				m_state = SyncManagerState.Started;
				m_thread = new Thread(ThreadProc) { Name = "SyncManager", IsBackground = true };
				m_thread.Start();
			}
		}

		/// <summary>
		/// Cancels a sync that is running and ends the background thread.
		/// </summary>
		public void Stop()
		{
			Thread thread;
			lock (m_lock)
			{
				if (m_state != SyncManagerState.Started)
					return;
				m_state = SyncManagerState.Stopped;
				thread = m_thread;
				m_thread = null;
				Monitor.PulseAll(m_lock);
			}
			m_cancellationSource.Cancel();
			if (thread != Thread.CurrentThread)
				thread.Join();
		}

		/// <summary>
		/// Asks every client to sync for the given purpose.
		/// </summary>
		public void SyncNow(SyncPurpose purpose = SyncPurpose.Normal)
		{
			lock (m_lock)
			{
				foreach (ISyncClient client in m_clients)
					Request(client, purpose);
			}
		}

		public void Dispose()
		{
			Stop();
			foreach (ISyncClient client in Clients)
			{
				client.SyncUploadRequested -= OnClientSyncUploadRequested;
				client.SyncDownloadRequested -= OnClientSyncDownloadRequested;
			}
			m_cancellationSource.Dispose();
		}

		void OnClientSyncUploadRequested(object sender, EventArgs e)
		{
			lock (m_lock)
				Request((ISyncClient) sender, SyncPurpose.Upload);
		}

		void OnClientSyncDownloadRequested(object sender, EventArgs e)
		{
			lock (m_lock)
				Request((ISyncClient) sender, SyncPurpose.Download);
		}

		// Queues a sync of the client (under the lock); a client already waiting keeps one entry, whose purpose
		// covers both requests.
		void Request(ISyncClient client, SyncPurpose purpose)
		{
			int index = m_pending.FindIndex(x => x.Key == client);
			if (index == -1)
			{
				m_pending.Add(new KeyValuePair<ISyncClient, SyncPurpose>(client, purpose));
			}
			else if (m_pending[index].Value != purpose)
			{
				SyncPurpose pendingPurpose = m_pending[index].Value;
				SyncPurpose combined = pendingPurpose == SyncPurpose.Migration || purpose == SyncPurpose.Migration ? SyncPurpose.Migration : SyncPurpose.Normal;
				m_pending[index] = new KeyValuePair<ISyncClient, SyncPurpose>(client, combined);
			}
			Monitor.PulseAll(m_lock);
		}

		void ThreadProc()
		{
			DateTime nextDownload = DateTime.UtcNow + SyncDownloadInterval;
			for (;;)
			{
				KeyValuePair<ISyncClient, SyncPurpose> request;
				lock (m_lock)
				{
					while (m_state == SyncManagerState.Started && m_pending.Count == 0)
					{
						TimeSpan wait = nextDownload - DateTime.UtcNow;
						if (wait <= TimeSpan.Zero)
						{
							foreach (ISyncClient client in m_clients)
								Request(client, SyncPurpose.Download);
							nextDownload = DateTime.UtcNow + SyncDownloadInterval;
						}
						else
						{
							Monitor.Wait(m_lock, wait);
						}
					}
					if (m_state != SyncManagerState.Started)
						return;
					request = m_pending[0];
					m_pending.RemoveAt(0);
				}
				RunSync(request.Key, request.Value);
			}
		}

		void RunSync(ISyncClient client, SyncPurpose purpose)
		{
			SyncResult result;
			Exception exception = null;
			try
			{
				result = client.SyncAsync(purpose, SyncRestrictions.None, WorkState.FromCancellationToken(m_cancellationSource.Token)).GetAwaiter().GetResult();
			}
			catch (OperationCanceledException) when (m_cancellationSource.IsCancellationRequested)
			{
				result = SyncResult.Canceled;
			}
			catch (Exception ex)
			{
				result = SyncResult.Error;
				exception = ex;
				Log.Warn(ex, "Sync of {0} failed.", client.ShortName);
			}

			if (result == SyncResult.Success)
				ClientSuccess?.Invoke(this, new ClientSuccessEventArgs(client.ShortName));
			else if (result == SyncResult.Error)
				ClientExceptionHandled?.Invoke(this, new ClientExceptionHandledEventArgs(client.ShortName, result, exception));
		}

		static readonly Logger Log = LogManager.GetLogger("SyncManager");

		readonly object m_lock;
		readonly List<ISyncClient> m_clients;
		readonly List<KeyValuePair<ISyncClient, SyncPurpose>> m_pending;
		readonly CancellationTokenSource m_cancellationSource;
		SyncManagerState m_state;
		Thread m_thread;
	}
}
