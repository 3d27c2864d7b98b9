// Stands in for Facility.Core's ServiceErrorDto (outside library): the error carried by a failed ServiceResult.
using Newtonsoft.Json.Linq;

namespace Facility.Core
{
	/// <summary>
	/// An error: a code, a message, optional details and an inner error.
	/// </summary>
	public sealed class ServiceErrorDto : ServiceDto<ServiceErrorDto>
	{
		public ServiceErrorDto()
		{
		}

		public ServiceErrorDto(string code)
		{
			Code = code;
		}

		public ServiceErrorDto(string code, string message)
		{
			Code = code;
			Message = message;
		}

		public string Code { get; set; }

		public string Message { get; set; }

		public JObject Details { get; set; }

		public ServiceErrorDto InnerError { get; set; }

		public override bool IsEquivalentTo(ServiceErrorDto other)
		{
			return other != null
				&& Code == other.Code
				&& Message == other.Message
				&& ServiceDataUtility.AreEquivalentObjects(Details, other.Details)
				&& ServiceDataUtility.AreEquivalentDtos(InnerError, other.InnerError);
		}
	}
}
