/*
 * Creates typed FacilitySyncDocumentClient<T> instances and turns a Facility ServiceErrorDto into
 * a Lorvinix.Sync DocumentResponse.
 */
using Facility.Core;
using Libronix.Utility;
using Lorvinix.Sync.V3;
using static Lorvinix.Sync.V3.DocumentClient;
using Lorvinix.Sync.V3.Responses;

namespace Torbevex.FacilitySync.LorvinixSync
{
	internal static class FacilitySyncDocumentClient
	{
		public static FacilitySyncDocumentClient<T> Create<T>(IFacilitySyncApi api, IFacilitySyncClientRepository<T> repository)
			where T : IFacilitySyncItemDto => new FacilitySyncDocumentClient<T>(api, repository);

		/// <summary>
		/// It has a public parameterless constructor, so it satisfies the new() constraint of
		/// MapErrorResponse.
		/// </summary>
		internal sealed class FacilityDocumentResponse : DocumentResponse
		{
			public FacilityDocumentResponse()
			{
			}
		}

		/// <summary>
		/// The mapping goes by error.Code. "InvalidRequest" or "wrongServerId" sets
		/// BadRequestResponse, "NotFound" sets NotFound, and "ServiceUnavailable" sets
		/// UnavailableResponse. For example, "NotFound" gives NotFound true with both responses
		/// null, and an unknown code leaves all three unset.
		/// </summary>
		internal static TDocumentResponse MapErrorResponse<TDocumentResponse>(ServiceErrorDto error)
			where TDocumentResponse : DocumentResponse, new() =>
			new TDocumentResponse
			{
				BadRequestResponse = error.Code == "InvalidRequest" || error.Code == "wrongServerId" ? new BadRequestResponse { Code = error.Code, Message = error.Message } : null,
				NotFound = error.Code == "NotFound",
				UnavailableResponse = error.Code == "ServiceUnavailable" ? new UnavailableResponse { Code = error.Code } : null,
			};
	}
}
