// Stands in for Lorvinix.Sync.V3.Responses.LatestItems (outside sync library): what changed on the server since a milestone: items, results of earlier uploads, and ids the server asks the client to send again.
using System.Collections.ObjectModel;

namespace Lorvinix.Sync.V3.Responses
{
	public sealed class LatestItems
	{
		/// <summary>
		/// The milestone to ask from next time.
		/// </summary>
		public string Milestone { get; set; }

		/// <summary>
		/// True if more items are waiting past Milestone.
		/// </summary>
		public bool Partial { get; set; }

		public ReadOnlyCollection<SyncItem> Items { get; set; }

		public ReadOnlyCollection<UploadResult> Uploads { get; set; }

		/// <summary>
		/// The ids of items the server wants the client to submit again.
		/// </summary>
		public ReadOnlyCollection<string> Requests { get; set; }
	}
}
