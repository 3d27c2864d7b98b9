// Stands in for Lorvinix.Sync.Client.ISyncClientRepository (outside sync library): the local store that a SyncClient syncs: items by id with their sync state, and the sync info (client id, server id, milestone).
using System;
using System.Collections.ObjectModel;

namespace Lorvinix.Sync.Client
{
	public interface ISyncClientRepository
	{
		/// <summary>
		/// The id of this client.
		/// </summary>
		string ClientId { get; }

		/// <summary>
		/// The id of the server last synced with, or null.
		/// </summary>
		string ServerId { get; set; }

		/// <summary>
		/// The milestone of the last download, or null.
		/// </summary>
		string Milestone { get; set; }

		/// <summary>
		/// Raised when items change locally.
		/// </summary>
		event EventHandler ItemModified;

		void BeginSync();

		void EndSync();

		ReadOnlyCollection<string> GetItemIds(SyncClientItemState state);

		/// <summary>
		/// The state of the item, or null if there is no such item.
		/// </summary>
		SyncClientItemState? GetItemState(string itemId);

		/// <summary>
		/// The item, or null if there is no such item.
		/// </summary>
		SyncItem ReadItem(string itemId);

		/// <summary>
		/// Stores the item (creating it if needed) with the given state.
		/// </summary>
		void WriteItem(SyncItem item, SyncClientItemState state);

		void DeleteItem(string itemId);

		/// <summary>
		/// Tells that the server's changes to these items are about to be stored.
		/// </summary>
		void ReportChangingItems(ReadOnlyCollection<string> itemIds);

		/// <summary>
		/// Tells that the server's changes to these items were stored.
		/// </summary>
		void ReportChangedItems(ReadOnlyCollection<string> itemIds);
	}
}
