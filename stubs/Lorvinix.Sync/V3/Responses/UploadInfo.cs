// Stands in for Lorvinix.Sync.V3.Responses.UploadInfo (outside sync library): the id of an accepted upload.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class UploadInfo
	{
		public string UploadId { get; set; }
	}
}
