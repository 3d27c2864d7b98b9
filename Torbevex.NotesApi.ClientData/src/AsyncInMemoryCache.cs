/*
 * Shares one in-flight task per string key, so concurrent callers for the same key await the same
 * creation work instead of starting their own. Creation runs on the thread pool under a cache-wide
 * token, and a failed creation removes its entry so a later call retries. Invalidate swaps in a
 * fresh dictionary and keeps the old tasks in a retired list. Dispose then cancels the cache token
 * and blocks until those retired tasks end. m_lockingContext guards every shared field.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientData
{
	public sealed class AsyncInMemoryCache<T> : IDisposable
	{
		readonly object m_lockingContext;
		readonly List<Task<T>> m_registeredWork;
		readonly CancellationTokenSource m_cancellationTokenSource;
		bool m_isDisposed;
		Dictionary<string, Task<T>> m_cache;

		public AsyncInMemoryCache()
		{
			m_lockingContext = new object();
			m_registeredWork = new List<Task<T>>();
			m_cancellationTokenSource = new CancellationTokenSource();
			m_cache = new Dictionary<string, Task<T>>();
		}

		public async Task<T> GetOrCreateValueAsync(string key, Func<CancellationToken, Task<T>> createValue, CancellationToken cancellationToken)
		{
			var cacheCancellationToken = CancellationToken.None;
			Task<T> cachedResultTask;
			lock (m_lockingContext)
			{
				// This reads the references to variables so they are read once in a locked context
				var cache = m_cache;
				if (m_isDisposed)
				{
					throw new ObjectDisposedException(nameof(AsyncInMemoryCache<T>));
				}
				cacheCancellationToken = m_cancellationTokenSource.Token;

				cachedResultTask = cache.GetOrAddValue(key, k =>
				{
					return Task.Run(async () =>
					{
						try
						{
							// The task is shared by every caller for this key, so it gets the
							// cache token rather than any one caller's token; one caller giving up
							// must not cancel work others await.
							return await createValue(cacheCancellationToken).ConfigureAwait(false);
						}
						catch (Exception)
						{
							lock (m_lockingContext)
							{
								// Removes from the dictionary captured at creation, so a failure
								// after Invalidate touches only the retired dictionary, never the
								// fresh one.
								cache.Remove(key);
							}
							throw;
						}
					}, cacheCancellationToken);
				});
			}
			// Racing against an endless delay lets this caller stop waiting when its own token
			// fires, while the shared task keeps running for others.
			await Task.WhenAny(cachedResultTask, Task.Delay(Timeout.Infinite, cancellationToken)).ConfigureAwait(false);
			cancellationToken.ThrowIfCancellationRequested();
			// Reached when Dispose cancelled the cache token, even if this caller's token never
			// fired.
			cacheCancellationToken.ThrowIfCancellationRequested();
			return await cachedResultTask.ConfigureAwait(false);
		}

		public void Invalidate()
		{
			lock (m_lockingContext)
			{
				if (m_isDisposed)
				{
					throw new ObjectDisposedException(nameof(AsyncInMemoryCache<T>));
				}
			}
			DoInvalidate();
		}

		public void Dispose()
		{
			var doWork = false;
			lock (m_lockingContext)
			{
				doWork = !m_isDisposed;
				m_isDisposed = true;
			}

			if (!doWork)
			{
				return;
			}

			DoInvalidate();
			m_cancellationTokenSource.Cancel();

			try
			{
				// Waits synchronously for retired tasks; cancellations are swallowed, but a task
				// that failed rethrows here.
				Task.WhenAll(m_registeredWork).GetAwaiter().GetResult();
			}
			catch (OperationCanceledException)
			{
			}
			m_registeredWork.Clear();
			m_cancellationTokenSource.Dispose();
		}

		private void DoInvalidate()
		{
			lock (m_lockingContext)
			{
				// register work, dropping retired tasks that already finished without a failure
				m_registeredWork.RemoveAll(t => t.IsCompleted && !t.IsFaulted);
				m_registeredWork.AddRange(m_cache.Values);
				// A new dictionary, not Clear, so failure handlers still holding the old one
				// cannot remove entries added after invalidation.
				m_cache = new Dictionary<string, Task<T>>();
			}
		}
	}
}
