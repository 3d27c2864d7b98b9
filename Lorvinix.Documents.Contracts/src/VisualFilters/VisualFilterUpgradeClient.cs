/*
 * Calls the web service endpoint "visualfilters/sync/upgradedata" with a milestone value and
 * returns its reply, whose Ok property carries the visual filter upgrade data. Transport and
 * serialization are handled by JsonWebServiceClientBase.
 */
#region Usings

using System;
using Libronix.Utility;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Newtonsoft.Json;

#endregion

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterUpgradeClient : JsonWebServiceClientBase
    {
        public VisualFilterUpgradeClient(Uri baseUri, JsonWebServiceClientSettings clientSettings)
            : base(baseUri, clientSettings)
        {
        }

        public GetUpgradeDataResponse GetUpgradeData(string milestone)
        {
            return CreateRequest<GetUpgradeDataResponse>("visualfilters/sync/upgradedata", new { milestone }).GetResponse();
        }

        public sealed class GetUpgradeDataResponse
        {
            public VisualFilterUpgradeData Ok { get; set; }
        }
    }
}
