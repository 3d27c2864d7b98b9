/*
 * Request body for fetching notes items by id and revision for a client; AllowPartial is written
 * even when false, while null client ids or item lists are omitted.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lorvinix.Documents.Contracts.NotesDocs.V4;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class GetNotesItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionId> Items { get; set; }

		[JsonProperty("allowPartial", DefaultValueHandling = DefaultValueHandling.Include)]
		[DefaultValue(false)]
		public bool AllowPartial { get; set; }
	}
}
