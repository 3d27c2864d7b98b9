// Stands in for Libronix.Utility.Data.IConnectorProviderFactory (outside utility library): opens databases under a base folder.
using System;
using System.Data.Common;

namespace Libronix.Utility.Data
{
	public interface IConnectorProviderFactory
	{
		/// <summary>
		/// The folder holding the databases.
		/// </summary>
		string BasePath { get; }

		/// <summary>
		/// Opens (creating or upgrading as needed) the database file with the given name under <see cref="BasePath"/>.
		/// </summary>
		/// <param name="fileName">The database file name.</param>
		/// <param name="createConnection">Makes an unopened connection to a database file path.</param>
		/// <param name="upgrade">Brings an existing database up to date; false when it can't, and it is recreated.</param>
		/// <param name="create">Creates the schema of a new database.</param>
		/// <param name="isCorrupt">True for an exception that shows the file is not a usable database; it is then recreated.</param>
		IConnectorProvider GetProviderForPath(string fileName, Func<string, DbConnection> createConnection, Func<IConnector, bool> upgrade, Action<IConnector> create, Func<Exception, bool> isCorrupt);
	}
}
