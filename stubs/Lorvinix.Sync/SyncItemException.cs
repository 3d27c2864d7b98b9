// Stands in for Lorvinix.Sync.SyncItemException (outside sync library): thrown when a sync item is not valid.
using System;

namespace Lorvinix.Sync
{
	/// <summary>
	/// The exception thrown when a sync item is invalid or cannot be processed.
	/// </summary>
	public class SyncItemException : Exception
	{
		public SyncItemException(string message)
			: base(message)
		{
		}

		public SyncItemException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
