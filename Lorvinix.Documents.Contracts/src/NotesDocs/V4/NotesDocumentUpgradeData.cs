/*
 * Names a notes document by Guid and revision together with the item revisions to upgrade.
 */
using System;
using System.Collections.ObjectModel;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesDocumentUpgradeData
	{
#region Public Properties

		[JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Id { get; set; }

		/// <summary>
		/// Has no null or default handling, so the revision is always written, even when zero.
		/// </summary>
		[JsonProperty("rev")]
		public Int64 Revision { get; set; }

		[JsonProperty("upgradeItems", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesItemRevisionId> UpgradeItems { get; set; }

#endregion
	}
}
