// Stands in for the local database provider of Libronix.Utility.Data (outside utility library): opens, creates and upgrades one database file.
using System;
using System.Data.Common;
using System.IO;

namespace Libronix.Utility.Data
{
	/// <summary>
	/// Opens a database file: a new file gets its schema from the create action; an existing one is upgraded,
	/// and recreated when the upgrade says it can't be upgraded or opening shows the file is corrupt.
	/// </summary>
	internal sealed class LocalFileDatabaseProvider : IConnectorProvider
	{
		public LocalFileDatabaseProvider(string path, Func<string, DbConnection> createConnection, Func<IConnector, bool> upgrade, Action<IConnector> create, Func<Exception, bool> isCorrupt)
		{
			m_path = path;
			m_createConnection = createConnection;
			Open(upgrade, create, isCorrupt ?? (_ => false));
		}

		public IConnector CreateConnector()
		{
			if (m_isDisposed)
				throw new ObjectDisposedException(nameof(LocalFileDatabaseProvider));
			return new DbConnector(() => m_createConnection(m_path));
		}

		public void Dispose() => m_isDisposed = true;

		void Open(Func<IConnector, bool> upgrade, Action<IConnector> create, Func<Exception, bool> isCorrupt)
		{
			string folder = Path.GetDirectoryName(m_path);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);

			try
			{
				if (OpenExisting(upgrade))
					return;
			}
			catch (Exception ex) when (isCorrupt(ex))
			{
			}

			File.Delete(m_path);
			using var connector = CreateConnector();
			using (connector.OpenConnection())
				create(connector);
		}

		// true when an existing database is ready to use
		bool OpenExisting(Func<IConnector, bool> upgrade)
		{
			if (!File.Exists(m_path) || new FileInfo(m_path).Length == 0)
				return false;
			using var connector = CreateConnector();
			using (connector.OpenConnection())
			{
				if (connector.ExecuteScalar<long>("select count(*) from sqlite_master where type = 'table'") == 0)
					return false;
				return upgrade == null || upgrade(connector);
			}
		}

		readonly string m_path;
		readonly Func<string, DbConnection> m_createConnection;
		bool m_isDisposed;
	}
}
