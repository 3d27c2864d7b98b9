// Stands in for Libronix.Utility.Data.ConnectorProviderFactory (outside utility library): database files under one folder.
using System;
using System.Data.Common;
using System.IO;

namespace Libronix.Utility.Data
{
	public sealed class ConnectorProviderFactory : IConnectorProviderFactory
	{
		/// <summary>
		/// A factory whose databases are files in the given folder (created when missing).
		/// </summary>
		public static IConnectorProviderFactory CreateLocalFileDatabaseFactory(string path) => new ConnectorProviderFactory(Path.GetFullPath(path));

		public string BasePath { get; }

		public IConnectorProvider GetProviderForPath(string fileName, Func<string, DbConnection> createConnection, Func<IConnector, bool> upgrade, Action<IConnector> create, Func<Exception, bool> isCorrupt)
		{
			Directory.CreateDirectory(BasePath);
			return new LocalFileDatabaseProvider(Path.Combine(BasePath, fileName), createConnection, upgrade, create, isCorrupt);
		}

		ConnectorProviderFactory(string basePath)
		{
			BasePath = basePath;
		}
	}
}
