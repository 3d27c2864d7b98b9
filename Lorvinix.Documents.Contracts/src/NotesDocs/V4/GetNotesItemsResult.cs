/*
 * Response body carrying the fetched item revisions; the list is omitted from the JSON when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class GetNotesItemsResult
	{
#region Public Properties

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<NotesItemRevisionData> Items { get; set; }

#endregion
	}
}
