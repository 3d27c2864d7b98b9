// Stands in for Lorvinix.Sync.Client.Sqlite.SqliteSyncClientRepository<TItem> (outside sync library): a client
// repository in a SQLite database. The derived class gives the connector, the item table (ItemSchema) and reads and
// writes the items; this class finds items by state through ItemSchema and keeps the sync info in the one row of
// the table SyncInfo (ClientId, ServerId, LastKnownItemMilestone). During a sync, Connector keeps one connection open.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using Libronix.Utility.Data;

namespace Lorvinix.Sync.Client.Sqlite
{
	public abstract class SqliteSyncClientRepository<TItem> : ISyncClientRepository
		where TItem : SyncItem
	{
		protected SqliteSyncClientRepository()
		{
		}

		/// <summary>
		/// The id of this client, from SyncInfo.
		/// </summary>
		public string ClientId => ReadSyncInfo("ClientId");

		public string ServerId
		{
			get => ReadSyncInfo("ServerId");
			set => WriteSyncInfo("ServerId", value);
		}

		public string Milestone
		{
			get => ReadSyncInfo("LastKnownItemMilestone");
			set => WriteSyncInfo("LastKnownItemMilestone", value);
		}

		public event EventHandler ItemModified;

		public void BeginSync()
		{
			BeginSyncCore();
		}

		public void EndSync()
		{
			m_syncConnection?.Dispose();
			m_syncConnection = null;
			m_connector?.Dispose();
			m_connector = null;
		}

		public ReadOnlyCollection<string> GetItemIds(SyncClientItemState state)
		{
			var schema = ItemSchema;
			var ids = new List<string>();
			using (IDataReader reader = Connector.ExecuteReader("select " + schema.IdColumnName + " from " + schema.TableName + " where " + schema.StateColumnName + " = @State", "State", (int) state))
			{
				while (reader.Read())
					ids.Add(reader.GetString(0));
			}
			return ids.AsReadOnly();
		}

		public SyncClientItemState? GetItemState(string itemId)
		{
			var schema = ItemSchema;
			long? state = Connector.ExecuteScalar<long?>("select " + schema.StateColumnName + " from " + schema.TableName + " where " + schema.IdColumnName + " = @Id", "Id", itemId);
			return state == null ? default(SyncClientItemState?) : (SyncClientItemState) state.Value;
		}

		SyncItem ISyncClientRepository.ReadItem(string itemId) => ReadItem(itemId);

		void ISyncClientRepository.WriteItem(SyncItem item, SyncClientItemState state)
		{
			if (GetItemState(item.Id) == null)
				CreateItem(item.Id, state);
			UpdateItem((TItem) item, state);
		}

		void ISyncClientRepository.DeleteItem(string itemId) => DeleteItem(itemId);

		void ISyncClientRepository.ReportChangingItems(ReadOnlyCollection<string> itemIds) => ReportChangingItems(itemIds);

		void ISyncClientRepository.ReportChangedItems(ReadOnlyCollection<string> itemIds) => ReportChangedItems(itemIds);

		/// <summary>
		/// The connector the item members use (one open connection during a sync).
		/// </summary>
		protected IConnector Connector => m_connector ?? (m_connector = CreateConnector());

		protected abstract IConnector CreateConnector();

		protected abstract SqliteSyncClientRepositoryItemSchema ItemSchema { get; }

		/// <summary>
		/// Adds an item (its content is written by UpdateItem).
		/// </summary>
		protected abstract void CreateItem(string itemId, SyncClientItemState itemState);

		/// <summary>
		/// Reads an item, or returns null if there is none.
		/// </summary>
		protected abstract TItem ReadItem(string itemId);

		protected abstract void UpdateItem(TItem item, SyncClientItemState itemState);

		protected abstract void DeleteItem(string itemId);

		/// <summary>
		/// Starts a sync: opens the connection that the sync uses until it ends.
		/// </summary>
		protected virtual void BeginSyncCore()
		{
			EndSync();
			m_syncConnection = Connector.OpenConnection();
		}

		protected abstract void ReportChangingItems(ReadOnlyCollection<string> changingItemIds);

		protected abstract void ReportChangedItems(ReadOnlyCollection<string> changedItemIds);

		/// <summary>
		/// Tells the sync client that items changed locally.
		/// </summary>
		protected void RaiseItemModified()
		{
			ItemModified?.Invoke(this, EventArgs.Empty);
		}

		string ReadSyncInfo(string columnName)
		{
			if (m_connector != null)
				return m_connector.ExecuteScalar<string>("select " + columnName + " from SyncInfo limit 1");
			using (IConnector connector = CreateConnector())
				return connector.ExecuteScalar<string>("select " + columnName + " from SyncInfo limit 1");
		}

		void WriteSyncInfo(string columnName, string value)
		{
			if (m_connector != null)
			{
				m_connector.ExecuteNonQuery("update SyncInfo set " + columnName + " = @Value", "Value", value);
				return;
			}
			using (IConnector connector = CreateConnector())
				connector.ExecuteNonQuery("update SyncInfo set " + columnName + " = @Value", "Value", value);
		}

		IConnector m_connector;
		IDisposable m_syncConnection;
	}
}
