// Stands in for Lorvinix.Sync.V3.Responses.UploadItemsResponse (outside sync library): the server took a batch of items; their results come with a later sync down.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class UploadItemsResponse : DocumentResponse
	{
		public UploadInfo Accepted { get; set; }
	}
}
