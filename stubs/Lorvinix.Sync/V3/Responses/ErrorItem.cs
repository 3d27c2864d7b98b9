// Stands in for Lorvinix.Sync.V3.Responses.ErrorItem (outside sync library): an uploaded item the server rejected.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class ErrorItem
	{
		public string Id { get; set; }

		public string ErrorCode { get; set; }

		public string Message { get; set; }
	}
}
