using System;
using Newtonsoft.Json;
using Libronix.Utility;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.Guides
{
	/// <summary>
	/// Represents a guide template.
	/// </summary>
	/// <remarks>This type is immutable.</remarks>
	public sealed class GuideTemplateSyncItem : SyncItem, IHasTitle
	{
		/// <summary>
		/// Gets the name of this service.
		/// </summary>
		public const string ServiceName = "GuideTemplates";

		/// <summary>
		/// Gets the title of the guide template.
		/// </summary>
		[JsonIgnore]
		public string Title
		{
			// Title is stored only inside Xml, so reading it parses the XML and throws when Xml is
			// null.
			get { return TemplateXmlUtility.GetTitleFromXml(Xml); }
			// Setting Title rewrites Xml, so Xml must already hold a guide-template root element.
			set { Xml = TemplateXmlUtility.GenerateXmlWithNewTitle(Xml, value); }
		}

		/// <summary>
		/// Gets or sets the XML for the guide template.
		/// </summary>
		/// <remarks><para>In version 1 of this service, we do not verify the contents of this string is valid template
		/// XML. In future versions of this service, we will verify that it is.</para></remarks>
		[JsonProperty("xml", NullValueHandling = NullValueHandling.Ignore)]
		public string Xml { get; set; }

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <remarks><para>This value is ignored when making sync requests, since the version on the server will always
		/// be used. However, the version is set on items retrieved by sync pull requests.</para></remarks>
		[JsonProperty("version", NullValueHandling = NullValueHandling.Ignore)]
		public int? Version { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GuideTemplateSyncItem"/> class.
		/// </summary>
		public GuideTemplateSyncItem()
		{
		}

		/// <summary>
		/// Title is not copied because it is derived from Xml.
		/// </summary>
		private GuideTemplateSyncItem(GuideTemplateSyncItem item)
			: base(item)
		{
			Xml = item.Xml;
			Version = item.Version;
		}

		/// <summary>
		/// Returns a new guide template with the same property values as this object.
		/// </summary>
		/// <returns>A new guide template item with the same property values as this object.</returns>
		public new GuideTemplateSyncItem Clone()
		{
			return (GuideTemplateSyncItem) CloneCore();
		}

		/// <summary>
		/// Converts the specified GUID into an ID.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		/// <returns>The ID corresponding to the specified GUID.</returns>
		public static string ConvertGuidToId(Guid guid)
		{
			// The "D" format gives lowercase with dashes, which is a different ID form from guide
			// documents.
			return guid.ToString("D");
		}

		/// <summary>
		/// Converts the specified ID to a GUID.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns>The GUID corresponding to the specified ID.</returns>
		/// <exception cref="SyncItemException"><paramref name="id"/> is not a legal guide template ID.</exception>
		public static Guid ConvertIdToGuid(string id)
		{
			Guid? guid = TryConvertIdToGuid(id);
			if (guid == null)
				throw new SyncItemException("ID must be a GUID in the lower with dash format.");

			return guid.Value;
		}

		/// <summary>
		/// Converts the specified ID to a GUID, if possible.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <returns>The GUID corresponding to the specified ID; <see langword="null"/> if that ID is not a legal guide template ID.</returns>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			// Only the exact "D" spelling is accepted, so a no-dash or uppercase ID is rejected.
			return GuidUtility.TryParse(id, out guid) && id == ConvertGuidToId(guid) ? guid : (Guid?) null;
		}

		/// <summary>
		/// Determines whether the specified item is equivalent to this item.
		/// </summary>
		/// <param name="other">The other item.</param>
		/// <returns><see langword="true"/> if the specified item is equivalent to this item; otherwise, <see langword="false"/>.</returns>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var theOther = other as GuideTemplateSyncItem;
			// Title needs no comparison, because it is part of Xml.
			return theOther != null &&
				theOther.Xml == Xml &&
				theOther.Version == Version;
		}

		/// <summary>
		/// Clones this item.
		/// </summary>
		/// <returns>The clone.</returns>
		protected override SyncItem CloneCore()
		{
			return new GuideTemplateSyncItem(this);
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

			if (Xml.IsNullOrEmpty())
				throw new SyncItemException("Xml cannot be null or empty.");
		}

		/// <summary>
		/// Merges changes from the specfied merge triple.
		/// </summary>
		/// <param name="mergeTriple">The merge triple.</param>
		/// <returns>The result of the merge.</returns>
		public static GuideTemplateSyncItem MergeChanges(MergeTriple<GuideTemplateSyncItem> mergeTriple)
		{
			var result = mergeTriple.Newer.Clone();
			result.Xml = mergeTriple.MergeProperty(x => x.Xml);
			// Version is merged like the other fields, although the server's value takes its place
			// on pull.
			result.Version = mergeTriple.MergeProperty(x => x.Version);
			return result;
		}
	}
}
