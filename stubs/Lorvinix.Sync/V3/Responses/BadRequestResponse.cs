// Stands in for Lorvinix.Sync.V3.Responses.BadRequestResponse (outside sync library): the service rejected the request.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class BadRequestResponse
	{
		public string Code { get; set; }

		public string Message { get; set; }
	}
}
