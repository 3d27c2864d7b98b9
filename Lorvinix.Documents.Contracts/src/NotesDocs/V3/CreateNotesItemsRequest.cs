/*
 * Request body for creating notes items: the calling client's ids plus the item revisions to
 * store, each omitted from the JSON when null.
 */
using System.Collections.Generic;
using Lorvinix.Documents.Contracts.NotesDocs.V4;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class CreateNotesItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionData> Items { get; set; }
	}
}
