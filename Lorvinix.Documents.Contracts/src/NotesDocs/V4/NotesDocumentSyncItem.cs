/*
 * A notes document as a patchable sync item: a title, an optional import id, a creation date and
 * the list of item revisions it holds. Ids are built from a Guid and the "Notes" service name
 * through DocumentSyncUtility, and ValidateCore requires an id to survive that conversion both
 * ways. Clone goes through CloneCore into the private copy constructor, which deep-copies the item
 * list and the patch.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesDocumentSyncItem : JsonPatchableSyncItem<NotesDocumentSyncItem>, IHasTitle
#region Members

	{
		public const string ServiceName = "Notes";

#region Construction

		public NotesDocumentSyncItem()
		{
		}

#endregion

#region Public Properties

		/// <summary>
		/// The title of the notes document.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// The client specific id used to identify an import.  This can be null.
		/// </summary>
		[JsonProperty("importId", NullValueHandling = NullValueHandling.Ignore)]
		public string ImportId { get; set; }

		[JsonProperty("created", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset CreatedDate { get; set; }

		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesItemRevisionId> Items { get; set; }

#endregion

#region Other Public Methods

		public NotesDocumentSyncItem Clone()
		{
			return (NotesDocumentSyncItem)CloneCore();
		}

		/// <summary>
		/// Excluded from JSON, so it never travels with the item, yet it is still compared in
		/// IsEquivalentToCore and copied by Clone.
		/// </summary>
		[JsonIgnore]
		public bool HasV3Data { get; set; }

		public static Guid ConvertIdToGuid(string documentId)
		{
			return DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
		}

		public static Guid? TryConvertIdToGuid(string documentId)
		{
			return DocumentSyncUtility.TryConvertDocumentIdToGuid(documentId);
		}

		public static string ConvertIdToString(Guid id)
		{
			return DocumentSyncUtility.ConvertGuidToDocumentId(ServiceName, id);
		}

		/// <summary>
		/// Only the item list is dropped; title, import id and creation date stay.
		/// </summary>
		public override void ClearContent()
		{
			Items = null;
		}

#endregion

#region Clone/IsEquivalentTo/Validate

		protected override SyncItem CloneCore()
		{
			return new NotesDocumentSyncItem(this);
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			return base.IsEquivalentToCore(other) &&
				other is NotesDocumentSyncItem x &&
				x.Title == Title &&
				x.ImportId == ImportId &&
				x.CreatedDate == CreatedDate &&
				x.HasV3Data == HasV3Data &&
				x.Items.AreEqual(Items, Equivalence.GetEqualityComparer<NotesItemRevisionId>());
		}

		protected override void ValidateCore()
		{
			// Converting the id to a Guid and back must give the identical string, so an id in any
			// other form fails here.
			if (ConvertIdToString(ConvertIdToGuid(Id)) != Id)
				throw new SyncItemException("Id does not round-trip.");
			// A patch may omit the title; a full item may not.
			if (!IsPatch() && Title == null)
				throw new SyncItemException("Title must not be null");
		}

#endregion

#endregion

#region Clone Implementation

		private NotesDocumentSyncItem(NotesDocumentSyncItem source)
			: base(source)
		{
			Title = source.Title;
			ImportId = source.ImportId;
			CreatedDate = source.CreatedDate;
			// Each revision id is cloned into a new list, so the two items share no revision
			// objects; a null list stays null.
			Items = source.Items.IfNotNull(
				x => x.Select(r => r.Clone()).ToList().AsReadOnly());
			Patch = source.Patch.IfNotNull(x => x.Clone());
			PatchCheck = source.PatchCheck;
			HasV3Data = source.HasV3Data;
		}

#endregion
	}
}
