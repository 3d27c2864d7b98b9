// Stands in for Lorvinix.Sync.Client.ClientSuccessEventArgs (outside sync library): a client of the SyncManager finished a sync successfully.
using System;

namespace Lorvinix.Sync.Client
{
	public sealed class ClientSuccessEventArgs : EventArgs
	{
		public ClientSuccessEventArgs(string clientName)
		{
			ClientName = clientName;
		}

		public string ClientName { get; }
	}
}
