// Stands in for Libronix.Utility.Data.IConnectorProvider (outside utility library): makes connectors to one database.
using System;

namespace Libronix.Utility.Data
{
	public interface IConnectorProvider : IDisposable
	{
		IConnector CreateConnector();
	}
}
