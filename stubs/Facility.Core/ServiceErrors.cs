// Stands in for Facility.Core's ServiceErrors (outside library): the standard error codes and the errors made from them.
namespace Facility.Core
{
	/// <summary>
	/// The standard error codes and helpers that create errors with them.
	/// </summary>
	public static class ServiceErrors
	{
		public const string InvalidRequest = "InvalidRequest";
		public const string InternalError = "InternalError";
		public const string InvalidResponse = "InvalidResponse";
		public const string ServiceUnavailable = "ServiceUnavailable";
		public const string Timeout = "Timeout";
		public const string NotAuthenticated = "NotAuthenticated";
		public const string NotAuthorized = "NotAuthorized";
		public const string NotFound = "NotFound";
		public const string NotModified = "NotModified";
		public const string Conflict = "Conflict";
		public const string TooManyRequests = "TooManyRequests";
		public const string RequestTooLarge = "RequestTooLarge";

		public static ServiceErrorDto CreateInvalidRequest() => CreateInvalidRequest(null);

		public static ServiceErrorDto CreateInvalidRequest(string message) =>
			new ServiceErrorDto(InvalidRequest, message ?? "The request is invalid.");

		public static ServiceErrorDto CreateRequestFieldRequired(string fieldName) =>
			new ServiceErrorDto(InvalidRequest, $"The request field '{fieldName}' is required.");

		public static ServiceErrorDto CreateInternalError(string message) =>
			new ServiceErrorDto(InternalError, message ?? "The service experienced an unexpected internal error.");

		public static ServiceErrorDto CreateServiceUnavailable(string message) =>
			new ServiceErrorDto(ServiceUnavailable, message ?? "The service is unavailable.");

		public static ServiceErrorDto CreateNotAuthenticated() =>
			new ServiceErrorDto(NotAuthenticated, "The request is not authenticated.");

		public static ServiceErrorDto CreateNotFound() => CreateNotFound(null);

		public static ServiceErrorDto CreateNotFound(string message) =>
			new ServiceErrorDto(NotFound, message ?? "The requested resource was not found.");

		public static ServiceErrorDto CreateConflict(string message) =>
			new ServiceErrorDto(Conflict, message ?? "The request conflicts with the current state of the resource.");
	}
}
