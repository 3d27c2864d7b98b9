using System;
using Newtonsoft.Json;
using Libronix.Utility;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.Guides
{
	/// <summary>
	/// Represents a guide document.
	/// </summary>
	/// <remarks>This type is immutable.</remarks>
	public sealed class GuideDocumentSyncItem : SyncItem
	{
		/// <summary>
		/// Gets the name of this service.
		/// </summary>
		public const string ServiceName = "GuideDocuments";

		/// <summary>
		/// Gets or sets the template name of the guide document.
		/// </summary>
		[JsonProperty("template", NullValueHandling = NullValueHandling.Ignore)]
		public string TemplateName { get; set; }

		/// <summary>
		/// Gets or sets the key of the guide document.
		/// </summary>
		[JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
		public string Key { get; set; }

		/// <summary>
		/// Gets or sets the XML representing the manually autofilled content of the guide document.
		/// </summary>
		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GuideDocumentSyncItem"/> class.
		/// </summary>
		public GuideDocumentSyncItem()
		{
		}

		/// <summary>
		/// The base constructor copies the shared sync state, and the three content fields are
		/// copied here.
		/// </summary>
		private GuideDocumentSyncItem(GuideDocumentSyncItem item)
			: base(item)
		{
			TemplateName = item.TemplateName;
			Xml = item.Xml;
			Key = item.Key;
		}

		/// <summary>
		/// Returns a new guide document with the same property values as this object.
		/// </summary>
		/// <returns>A new guide document with the same property values as this object.</returns>
		public new GuideDocumentSyncItem Clone()
		{
			return (GuideDocumentSyncItem) CloneCore();
		}

		/// <summary>
		/// Converts the specified GUID into an ID.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		/// <returns>The ID corresponding to the specified GUID.</returns>
		public static string ConvertGuidToId(Guid guid)
		{
			// IDs use the lowercase no-dash GUID form, and TryConvertIdToGuid accepts only that
			// form.
			return guid.ToLowerNoDashString();
		}

		/// <summary>
		/// Converts the specified ID to a GUID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns>The GUID corresponding to the specified ID.</returns>
		/// <exception cref="SyncItemException"><paramref name="id"/> is not a legal guide document ID.</exception>
		public static Guid ConvertIdToGuid(string id)
		{
			Guid? guid = TryConvertIdToGuid(id);
			if (guid == null)
				throw new SyncItemException("ID must be a GUID in the default format.");

			return guid.Value;
		}

		/// <summary>
		/// Converts the specified ID to a GUID, if possible.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns>The GUID corresponding to the specified ID; <see langword="null"/> if that ID is not a legal guide document ID.</returns>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			// The round-trip comparison rejects any other GUID spelling that parses, such as a
			// dashed or uppercase one.
			return GuidUtility.TryParse(id, out guid) && id == ConvertGuidToId(guid) ? guid : (Guid?) null;
		}

		/// <summary>
		/// Determines whether the specified item is equivalent to this item.
		/// </summary>
		/// <param name="other">The other item.</param>
		/// <returns><see langword="true"/> if the specified item is equivalent to this item; otherwise, <see langword="false"/>.</returns>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var theOther = other as GuideDocumentSyncItem;
			return theOther != null &&
				theOther.TemplateName == TemplateName &&
				theOther.Xml == Xml &&
				theOther.Key == Key;
		}

		/// <summary>
		/// Clones this item.
		/// </summary>
		/// <returns>The clone.</returns>
		protected override SyncItem CloneCore()
		{
			return new GuideDocumentSyncItem(this);
		}

		/// <summary>
		/// Validates this item.
		/// </summary>
		/// <exception cref="SyncItemException">This item is not valid.</exception>
		protected override void ValidateCore()
		{
			// The conversion throws for an ID that is not canonical, so its return value is not
			// needed.
			ConvertIdToGuid(Id);

			if (TemplateName.IsNullOrEmpty())
				throw new SyncItemException("Template name cannot be null or empty.");

			if (Key.IsNullOrEmpty())
				throw new SyncItemException("Key must not be null or empty");

			if (Xml.IsNullOrEmpty())
				throw new SyncItemException("Xml cannot be null.");
		}

		/// <summary>
		/// Merges changes from the specfied merge triple.
		/// </summary>
		/// <param name="mergeTriple">The merge triple.</param>
		/// <returns>The result of the merge.</returns>
		public static GuideDocumentSyncItem MergeChanges(MergeTriple<GuideDocumentSyncItem> mergeTriple)
		{
			var result = mergeTriple.Newer.Clone();
			// Xml and TemplateName are merged together because the XML belongs to a template, so a
			// merge never pairs one side's XML with the other side's template.
			var xmlAndTemplateName = mergeTriple.MergeProperty(x => new { x.Xml, x.TemplateName });
			result.Xml = xmlAndTemplateName.Xml;
			result.TemplateName = xmlAndTemplateName.TemplateName;

			// Key is merged on its own, independently of the content pair.
			result.Key = mergeTriple.MergeProperty(x => x.Key);
			return result;
		}
	}
}
