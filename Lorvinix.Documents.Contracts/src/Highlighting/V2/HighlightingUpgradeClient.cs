/*
 * Fetches highlighting upgrade data for a milestone from the JSON web service at the client's base
 * URI.
 */
namespace Lorvinix.Documents.Contracts.Highlighting.V2
{
    using Libronix.Utility.Json.Web;
    using Libronix.Utility.Net;
    using System;

    public sealed class HighlightingUpgradeClient : JsonWebServiceClientBase
    {
        public HighlightingUpgradeClient(Uri baseUri, JsonWebServiceClientSettings settings) : base(baseUri, settings)
        {
        }

        public GetUpgradeDataResponse GetUpgradeData(string milestone)
        {
            // The milestone goes out as the parameter m. The call blocks until GetResponse
            // returns, and the payload lands in the response's OK property.
            return base.CreateRequest<GetUpgradeDataResponse>("styles/sync/upgradedata", new { m = milestone }).GetResponse();
        }

        public sealed class GetUpgradeDataResponse : AutoWebServiceResponse
        {
            public HighlightingUpgradeData OK { get; set; }
        }
    }
}
