/*
 * Request body pairing sync client ids with a batch of item revisions to create; either member is
 * left out of the JSON when null.
 */
using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class CreateNotesItemsRequest
	{
#region Public Properties

		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionData> Items { get; set; }

#endregion
	}
}
