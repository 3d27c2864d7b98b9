// Stands in for Lorvinix.Sync.V3.Responses.ServerIdResponse (outside sync library): the server id and the ids the server had before.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class ServerIdResponse : DocumentResponse
	{
		public ServerIdInfo OK { get; set; }
	}
}
