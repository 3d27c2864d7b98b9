// Stands in for Lorvinix.Sync.Client.SyncRestrictions (outside sync library): parts of a sync that must not run.
using System;

namespace Lorvinix.Sync.Client
{
	[Flags]
	public enum SyncRestrictions
	{
		None = 0,

		/// <summary>
		/// Do not upload local changes.
		/// </summary>
		NoUpload = 1,

		/// <summary>
		/// Do not download the server's changes.
		/// </summary>
		NoDownload = 2,
	}
}
