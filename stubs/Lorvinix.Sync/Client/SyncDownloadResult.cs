// Stands in for Lorvinix.Sync.Client.SyncDownloadResult (outside sync library): the items changed on the server since a milestone.
using System.Collections.ObjectModel;

namespace Lorvinix.Sync.Client
{
	public sealed class SyncDownloadResult
	{
		public string ServerId { get; set; }

		/// <summary>
		/// The milestone to download from next time.
		/// </summary>
		public string Milestone { get; set; }

		public ReadOnlyCollection<SyncItem> Items { get; set; }
	}
}
