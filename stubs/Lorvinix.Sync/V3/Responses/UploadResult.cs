// Stands in for Lorvinix.Sync.V3.Responses.UploadResult (outside sync library): the outcome of one upload, item by item.
using System.Collections.ObjectModel;

namespace Lorvinix.Sync.V3.Responses
{
	public sealed class UploadResult
	{
		/// <summary>
		/// The upload id returned when the items were submitted.
		/// </summary>
		public string Id { get; set; }

		public ReadOnlyCollection<SuccessfulItem> Success { get; set; }

		public ReadOnlyCollection<ConflictingItem> Conflicts { get; set; }

		public ReadOnlyCollection<ErrorItem> Errors { get; set; }
	}
}
