// Stands in for Lorvinix.Sync.V3.Responses.LatestItemsResponse (outside sync library): the items changed since a milestone.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class LatestItemsResponse : DocumentResponse
	{
		public LatestItems OK { get; set; }
	}
}
