// Stands in for Lorvinix.Sync.Client.SyncUploadResult (outside sync library): what the server did with uploaded items.
using System.Collections.ObjectModel;

namespace Lorvinix.Sync.Client
{
	public sealed class SyncUploadResult
	{
		public string ServerId { get; set; }

		/// <summary>
		/// One result per uploaded item.
		/// </summary>
		public ReadOnlyCollection<SyncItemResult> Results { get; set; }
	}
}
