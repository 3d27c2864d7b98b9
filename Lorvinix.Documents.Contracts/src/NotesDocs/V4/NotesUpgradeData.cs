/*
 * Upgrade batch returned by the notes service: milestone and partial are always written, even at 0
 * or false, and a null item list is omitted.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesUpgradeData
	{
		[JsonProperty("milestone", DefaultValueHandling = DefaultValueHandling.Include)]
		public long Milestone { get; set; }

		[JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Include)]
		public bool IsPartial { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesDocumentUpgradeData> Items { get; set; }
	}
}
