// Stands in for Libronix.Utility.Data.DatabaseWriterThread<T> (outside utility library): writes posted data in batches on a background thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Libronix.Utility.Data
{
	/// <summary>
	/// Collects posted items and hands them, in batches in posting order, to a write action on its own thread,
	/// with a connector from the provider. <see cref="Flush"/> waits until everything posted so far is written.
	/// </summary>
	public sealed class DatabaseWriterThread<T> : IDisposable
	{
		public DatabaseWriterThread(IConnectorProvider connectorProvider, Action<IConnector, T[]> write)
		{
			m_connectorProvider = connectorProvider ?? throw new ArgumentNullException(nameof(connectorProvider));
			m_write = write ?? throw new ArgumentNullException(nameof(write));
			m_lock = new object();
			m_pending = new List<T>();
			m_thread = new Thread(Run) { IsBackground = true, Name = "DatabaseWriterThread" };
			m_thread.Start();
		}

		public void PostData(T data)
		{
			lock (m_lock)
			{
				if (m_isDisposed)
					throw new ObjectDisposedException(nameof(DatabaseWriterThread<T>));
				m_pending.Add(data);
				m_postedCount++;
				Monitor.PulseAll(m_lock);
			}
		}

		/// <summary>
		/// Waits until everything posted before the call has been written; rethrows a failure of that write.
		/// </summary>
		public void Flush()
		{
			lock (m_lock)
			{
				long target = m_postedCount;
				while (m_writtenCount < target && m_error == null)
					Monitor.Wait(m_lock);
				ThrowError();
			}
		}

		public void Dispose()
		{
			lock (m_lock)
			{
				if (m_isDisposed)
					return;
				m_isDisposed = true;
				Monitor.PulseAll(m_lock);
			}
			m_thread.Join();
		}

		void Run()
		{
			while (true)
			{
				T[] batch;
				lock (m_lock)
				{
					while (m_pending.Count == 0 && !m_isDisposed)
						Monitor.Wait(m_lock);
					if (m_pending.Count == 0)
						return;
					batch = m_pending.ToArray();
					m_pending.Clear();
				}

				Exception error = null;
				try
				{
					using var connector = m_connectorProvider.CreateConnector();
					m_write(connector, batch);
				}
				catch (Exception ex)
				{
					error = ex;
				}

				lock (m_lock)
				{
					m_writtenCount += batch.Length;
					m_error ??= error;
					Monitor.PulseAll(m_lock);
				}
			}
		}

		void ThrowError()
		{
			var error = m_error;
			if (error != null)
			{
				m_error = null;
				throw new InvalidOperationException("Writing to the database failed.", error);
			}
		}

		readonly IConnectorProvider m_connectorProvider;
		readonly Action<IConnector, T[]> m_write;
		readonly object m_lock;
		readonly List<T> m_pending;
		readonly Thread m_thread;
		long m_postedCount;
		long m_writtenCount;
		Exception m_error;
		bool m_isDisposed;
	}
}
