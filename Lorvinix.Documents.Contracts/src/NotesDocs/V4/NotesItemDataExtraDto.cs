/*
 * Extra per-item data holding a list of label attributes under the "v4Attributes" key, left out of
 * the JSON when null.
 */
using System.Collections.ObjectModel;
using Lorvinix.Documents.Contracts.Labels.V1;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesItemDataExtraDto
#region Members

	{
#region Construction

		public NotesItemDataExtraDto()
		{
		}

#endregion

#region Public Properties

		[JsonProperty("v4Attributes", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<LabelAttributeData> V4Attributes { get; set; }

#endregion

#endregion
	}
}
