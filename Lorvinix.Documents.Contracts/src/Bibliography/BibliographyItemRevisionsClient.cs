using System;
using Lorvinix.Documents.Contracts.ItemRevisions;
using Libronix.Utility.Json.Web;

namespace Lorvinix.Documents.Contracts.Bibliography
{
	/// <summary>
	/// Client for the Bibliography Items Document Service API.
	/// </summary>
	public class BibliographyItemRevisionsClient : ItemRevisionServiceClient<BibliographyItemRevisionData>
	{
		/// <summary>
		/// Create an instance of the client to work with the bibliography service at the given URI.
		/// </summary>
		public BibliographyItemRevisionsClient(Uri baseUri, JsonWebServiceClientSettings clientSettings)
			: base(baseUri, clientSettings)
		{
		}
	}
}
