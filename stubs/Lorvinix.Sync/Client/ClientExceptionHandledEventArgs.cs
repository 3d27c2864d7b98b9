// Stands in for Lorvinix.Sync.Client.ClientExceptionHandledEventArgs (outside sync library): a sync of a client of the SyncManager failed; the manager caught the failure and goes on.
using System;

namespace Lorvinix.Sync.Client
{
	public sealed class ClientExceptionHandledEventArgs : EventArgs
	{
		public ClientExceptionHandledEventArgs(string clientName, SyncResult result, Exception exception)
		{
			ClientName = clientName;
			Result = result;
			Exception = exception;
		}

		public string ClientName { get; }

		/// <summary>
		/// What the sync returned (Error if it threw).
		/// </summary>
		public SyncResult Result { get; }

		/// <summary>
		/// The exception the sync threw, or null if it returned a failure.
		/// </summary>
		public Exception Exception { get; }
	}
}
