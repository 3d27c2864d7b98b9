// Stands in for Libronix.Utility.SQLite.SQLiteUtility (outside utility library): SQLite files over Microsoft.Data.Sqlite.
using System;
using System.Data.Common;
using Libronix.Utility.Data;
using Microsoft.Data.Sqlite;

namespace Libronix.Utility.SQLite
{
	public static class SQLiteUtility
	{
		/// <summary>
		/// Opens (creating or upgrading as needed) a SQLite database file; see <see cref="IConnectorProviderFactory.GetProviderForPath"/>.
		/// </summary>
		public static IConnectorProvider CreateLocalFileDatabase(string path, Func<IConnector, bool> upgrade, Action<IConnector> create)
		{
			var factory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
			return factory.GetProviderForPath(System.IO.Path.GetFileName(path), CreateDefaultConnection, upgrade, create, IsDatabaseCorrupt);
		}

		/// <summary>
		/// An unopened read-write connection to the file (created when missing).
		/// </summary>
		public static DbConnection CreateDefaultConnection(string path) =>
			new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWriteCreate, Pooling = false }.ToString());

		public static string CreateReadOnlyConnectionString(string path) =>
			new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString();

		/// <summary>
		/// True for SQLite's "file is not a database" (26) and "database disk image is malformed" (11) errors.
		/// </summary>
		public static bool IsDatabaseCorrupt(Exception exception) => exception is SqliteException sqliteException &&
			(sqliteException.SqliteErrorCode == c_sqliteNotADatabase || sqliteException.SqliteErrorCode == c_sqliteCorrupt);

		const int c_sqliteCorrupt = 11;
		const int c_sqliteNotADatabase = 26;
	}
}
