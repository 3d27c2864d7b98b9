/*
 * Request body naming client ids and the item revisions to fetch; null members are left out of the
 * JSON.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class GetNotesItemsRequest
	{
#region Public Properties

		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionId> Items { get; set; }

		/// <summary>
		/// A false value is omitted from the JSON, so only true is ever sent.
		/// </summary>
		[JsonProperty("allowPartial", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
		public bool AllowPartial { get; set; }

#endregion
	}
}
