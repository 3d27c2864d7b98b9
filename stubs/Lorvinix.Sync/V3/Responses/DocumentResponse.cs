// Stands in for Lorvinix.Sync.V3.Responses.DocumentResponse (outside sync library): a response of the V3 document service; on failure one of the error properties is set.
namespace Lorvinix.Sync.V3.Responses
{
	/// <summary>
	/// The base of the V3 document service responses: BadRequestResponse, NotFound or UnavailableResponse tell of a failure.
	/// </summary>
	public abstract class DocumentResponse
	{
		public BadRequestResponse BadRequestResponse { get; set; }

		public bool NotFound { get; set; }

		public UnavailableResponse UnavailableResponse { get; set; }
	}
}
