// Stands in for Lorvinix.Sync.V3.Responses.UnavailableResponse (outside sync library): the service is unavailable for now.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class UnavailableResponse
	{
		public string Code { get; set; }
	}
}
