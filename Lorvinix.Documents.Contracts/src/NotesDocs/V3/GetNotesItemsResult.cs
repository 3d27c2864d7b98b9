/*
 * Result of a get-items call: the returned item revisions, omitted from the JSON when null.
 */
using System.Collections.Generic;
using Lorvinix.Documents.Contracts.NotesDocs.V4;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class GetNotesItemsResult
	{
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionData> Items { get; set; }
	}
}
