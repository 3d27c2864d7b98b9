// Part of the stand-in servers (stubs/Servers), standing in for the storage of an item-sync web service (notes sync,
// course sync, preferences sync): one user's items of one service, in memory. Every stored change takes the next
// server revision; an upload based on an older revision than the stored one is a conflict (the server's copy wins);
// "changes since a milestone" are the items whose revision is newer than it (the milestone is a revision number).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Servers
{
	/// <summary>
	/// One user's items of one sync service.
	/// </summary>
	public sealed class ItemSyncStore<T>
		where T : class
	{
		/// <param name="getId">The item's id.</param>
		/// <param name="getRevision">The revision the item is based on (null for an item new to the server).</param>
		/// <param name="setRevision">Stamps a stored item with its revision and the server's epoch.</param>
		/// <param name="isValidId">Whether an id names an item of this service.</param>
		public ItemSyncStore(Func<T, string> getId, Func<T, long?> getRevision, Action<T, long, int> setRevision, Func<string, bool> isValidId)
		{
			m_getId = getId;
			m_getRevision = getRevision;
			m_setRevision = setRevision;
			m_isValidId = isValidId;
			ServerId = Guid.NewGuid().ToString("N");
		}

		/// <summary>
		/// A new id each time the servers start, since nothing outlives them.
		/// </summary>
		public string ServerId { get; }

		public int Epoch => 1;

		/// <summary>
		/// Raised (outside the lock) after items were stored.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Stores a new item under a new revision.
		/// </summary>
		public T Add(T item, string clientId)
		{
			lock (m_lock)
				Store(item, clientId);
			Changed?.Invoke(this, EventArgs.Empty);
			return item;
		}

		public T TryGet(string id)
		{
			lock (m_lock)
				return id != null && m_items.TryGetValue(id, out var entry) ? entry.Item : null;
		}

		public T FindFirst(Func<T, bool> predicate)
		{
			lock (m_lock)
				return m_items.Values.Select(x => x.Item).FirstOrDefault(predicate);
		}

		/// <summary>
		/// Stores the items that are based on the stored revision (or are new); one outcome per item, in order.
		/// </summary>
		public IReadOnlyList<UploadOutcome<T>> Apply(string clientId, IEnumerable<T> items)
		{
			var outcomes = new List<UploadOutcome<T>>();
			lock (m_lock)
			{
				foreach (var item in items ?? Enumerable.Empty<T>())
				{
					string id = item == null ? null : m_getId(item);
					if (id == null || !m_isValidId(id))
					{
						outcomes.Add(new UploadOutcome<T> { Id = id, Submitted = item, Error = "The item has no valid id." });
					}
					else if (m_items.TryGetValue(id, out var entry) && m_getRevision(item) != entry.Revision)
					{
						outcomes.Add(new UploadOutcome<T> { Id = id, Submitted = item, Current = entry.Item });
					}
					else
					{
						Store(item, clientId);
						outcomes.Add(new UploadOutcome<T> { Id = id, Submitted = item, Revision = m_revision });
					}
				}
			}
			if (outcomes.Any(x => x.Revision != null))
				Changed?.Invoke(this, EventArgs.Empty);
			return outcomes;
		}

		/// <summary>
		/// Applies the items and keeps the outcomes for the client's next download; returns the upload id.
		/// </summary>
		public string Upload(string clientId, IEnumerable<T> items)
		{
			var outcomes = Apply(clientId, items);
			string uploadId = Guid.NewGuid().ToString("N");
			lock (m_lock)
			{
				if (!m_uploads.TryGetValue(clientId ?? "", out var uploads))
					m_uploads.Add(clientId ?? "", uploads = new List<KeyValuePair<string, IReadOnlyList<UploadOutcome<T>>>>());
				uploads.Add(new KeyValuePair<string, IReadOnlyList<UploadOutcome<T>>>(uploadId, outcomes));
			}
			return uploadId;
		}

		/// <summary>
		/// The outcomes of the client's uploads not yet handed to it, by upload id; they are handed over once.
		/// </summary>
		public IReadOnlyList<KeyValuePair<string, IReadOnlyList<UploadOutcome<T>>>> TakeUploads(string clientId)
		{
			lock (m_lock)
			{
				if (!m_uploads.Remove(clientId ?? "", out var uploads))
					return Array.Empty<KeyValuePair<string, IReadOnlyList<UploadOutcome<T>>>>();
				return uploads;
			}
		}

		/// <summary>
		/// The items stored after the milestone (all if it is null), and the milestone to ask from next time.
		/// With excludeClientId, the items that client wrote last are left out (it has them already).
		/// </summary>
		public (IReadOnlyList<T> Items, string Milestone) GetChanges(string since, string excludeClientId = null)
		{
			long sinceRevision = long.TryParse(since, NumberStyles.None, CultureInfo.InvariantCulture, out long value) ? value : 0;
			lock (m_lock)
			{
				var items = m_items.Values
					.Where(x => x.Revision > sinceRevision && (excludeClientId == null || x.ClientId != excludeClientId))
					.OrderBy(x => x.Revision)
					.Select(x => x.Item)
					.ToList();
				return (items, m_revision.ToString(CultureInfo.InvariantCulture));
			}
		}

		void Store(T item, string clientId)
		{
			m_revision++;
			m_setRevision(item, m_revision, Epoch);
			m_items[m_getId(item)] = new Entry { Item = item, Revision = m_revision, ClientId = clientId };
		}

		sealed class Entry
		{
			public T Item;
			public long Revision;
			public string ClientId;
		}

		readonly object m_lock = new object();
		readonly Func<T, string> m_getId;
		readonly Func<T, long?> m_getRevision;
		readonly Action<T, long, int> m_setRevision;
		readonly Func<string, bool> m_isValidId;
		readonly Dictionary<string, Entry> m_items = new Dictionary<string, Entry>(StringComparer.Ordinal);
		readonly Dictionary<string, List<KeyValuePair<string, IReadOnlyList<UploadOutcome<T>>>>> m_uploads = new Dictionary<string, List<KeyValuePair<string, IReadOnlyList<UploadOutcome<T>>>>>(StringComparer.Ordinal);
		long m_revision;
	}

	/// <summary>
	/// What became of one uploaded item: stored under Revision, or a conflict with the Current server copy, or an Error.
	/// </summary>
	public sealed class UploadOutcome<T>
		where T : class
	{
		public string Id { get; set; }

		public T Submitted { get; set; }

		public long? Revision { get; set; }

		public T Current { get; set; }

		public string Error { get; set; }
	}
}
