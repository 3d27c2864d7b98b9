// Stands in for Lorvinix.Sync.V3.Responses.SuccessfulItem (outside sync library): an uploaded item the server accepted, with its new version.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class SuccessfulItem
	{
		public string Id { get; set; }

		public long Version { get; set; }

		public int Epoch { get; set; }
	}
}
