/*
 * Holds the clippings item revisions returned by a get request; a null item list is left out of
 * the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	public sealed class GetClippingsItemsResult
	{
		/// <summary>
		/// The clippings items retrieved.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<ClippingsItemRevisionData> Items { get; set; }
	}
}
