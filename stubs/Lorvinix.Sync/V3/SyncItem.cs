// Stands in for Lorvinix.Sync.V3.SyncItem (outside sync library): an item of the V3 sync protocol: its rendered sync id, deleted flag, version and epoch given by the server, modification date, and the JSON of properties this client does not know.
using System;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// An item synchronized through the V3 sync protocol. Items are immutable.
	/// </summary>
	public abstract class SyncItem
	{
		protected SyncItem(string syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson)
		{
			RenderedSyncId = syncId;
			IsDeleted = isDeleted;
			Version = version;
			Epoch = epoch;
			ModifiedDate = modifiedDate;
			ExtraPropertiesJson = extraPropertiesJson;
		}

		/// <summary>
		/// The sync id as it is sent to the server.
		/// </summary>
		public string RenderedSyncId { get; }

		public bool IsDeleted { get; }

		/// <summary>
		/// The server version of the item, or null if the server has not seen it.
		/// </summary>
		public long? Version { get; }

		/// <summary>
		/// The server epoch in which the item got its version, or null.
		/// </summary>
		public int? Epoch { get; }

		public DateTimeOffset ModifiedDate { get; }

		/// <summary>
		/// The JSON of properties this client does not know, kept so that they survive a round trip; may be null.
		/// </summary>
		public string ExtraPropertiesJson { get; }

		/// <summary>
		/// True if the other item has the same id, deleted flag and content (deleted items have no content to compare).
		/// </summary>
		public bool IsContentEquivalentTo(SyncItem other)
		{
			return other != null && other.RenderedSyncId == RenderedSyncId && other.IsDeleted == IsDeleted &&
				(IsDeleted || IsContentEquivalentToCore(other));
		}

		/// <summary>
		/// Compares the content of two items that are not deleted.
		/// </summary>
		protected abstract bool IsContentEquivalentToCore(SyncItem other);
	}
}
