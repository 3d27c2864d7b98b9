// Stands in for Lorvinix.Sync.Client.Sqlite.SqliteSyncClientRepositoryItemSchema (outside sync library): where a
// SqliteSyncClientRepository finds its items: the table and its id, sync state, revision and deleted columns.
namespace Lorvinix.Sync.Client.Sqlite
{
	public sealed class SqliteSyncClientRepositoryItemSchema
	{
		public string TableName { get; set; }

		public string IdColumnName { get; set; }

		public string StateColumnName { get; set; }

		public string RevisionNumberColumnName { get; set; }

		public string IsDeletedColumnName { get; set; }
	}
}
