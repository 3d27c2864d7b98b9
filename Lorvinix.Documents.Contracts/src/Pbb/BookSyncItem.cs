using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Pbb
{
	/// <summary>
	/// Represents a PBB book as a workspace item.
	/// </summary>
	public sealed class BookSyncItem : SyncItem
	{
		#region Constants

		/// <summary>
		/// Service name for this item type.
		/// </summary>
		public const string ServiceName = "Pbb";
		
		/// <summary>
		/// Ids are this prefix followed by the GUID in "N" format: 32 lowercase hex digits with no
		/// dashes.
		/// </summary>
		private const string c_pbbIdPrefix = "PBB:";

		#endregion

		/// <summary>
		/// Parameterless constructor for JSON deserialization.
		/// </summary>
		public BookSyncItem() { }

		/// <summary>
		/// The "title" property is a human-readable title that is used for display.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// The "paths" property is a list of verse-based paths that represent the biblical content of this book.
		/// It is only used for Bible resources. Path syntax is defined in PasRefTab.ScopedReference.MakeScopedReferencePath.
		/// </summary>
		[JsonProperty("paths", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Paths { get; set; }
		
		/// <summary>
		/// The "authors" property is defined as a list of human-readable author names.
		/// </summary>
		[JsonProperty("authors", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Authors { get; set; }
		
		/// <summary>
		/// The "description" property is defined as arbitrary human-readable text that can be used by front ends to describe what a book is.
		/// </summary>
		[JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
		public string Description { get; set; }

		/// <summary>
		/// The "language" is an ISO 639-2 language code (here defined as a Libronix.Utility.LanguageName.)
		/// </summary>
		[JsonProperty("language")]
		public LanguageName Language { get; set; }
		
		/// <summary>
		/// The "copyright" metadata item is a human readable copyright identifier of the book.
		/// </summary>
		[JsonProperty("copyright", NullValueHandling = NullValueHandling.Ignore)]
		public string Copyright { get; set; }
		
		/// <summary>
		/// The "resourceType" is a metadata item that indicates a more specialized type of the current book. 
		/// This can be things such as: BibleText, BibleCorpus, AncientTextCorpus, ReferenceBook, etc.  It is important to note that
		/// this value should represent the class of a resource (ie there can be multiple copies of the KJV bible but they are all 
		/// resourceType BibleText).
		/// </summary>
		[JsonProperty("resourceType", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceType { get; set; }
		
		/// <summary>
		/// The "coverImage" property is an embedded cover image serialized as bytes. While this property will not always be available, 
		/// it should be specified for books that are expected to have a cover available.
		/// </summary>
		[JsonProperty("coverImage", NullValueHandling = NullValueHandling.Ignore)]
		public byte[] CoverImage { get; set; }
		
		/// <summary>
		/// The "coverImageId" property is a global identifier for book cover imagery. This is a guid that would be 
		/// looked up in a repository to find the associated image for display.
		/// </summary>
		[JsonProperty("coverImageId", NullValueHandling = NullValueHandling.Ignore)]
		public Guid? CoverImageId { get; set; }
		
		/// <summary>
		/// The "compiledDate" is a date of when the resource was built from its individual source.
		/// </summary>
		[JsonProperty("compiledDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? CompiledDate { get; set; }

		/// <summary>
		/// The "metadata" property is a collection of optional values that that also describes the book.
		/// </summary>
		[JsonProperty("metadata", NullValueHandling = NullValueHandling.Ignore)]
		public BookMetadata Metadata { get; set; }
		
		/// <summary>
		/// The "articleContexts" property describes different contexts that articles can be displayed in this resource.
		/// Keyed on context name.
		/// </summary>
		[JsonProperty("articleContexts", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<string, string> ArticleContexts { get; set; }

		/// <summary>
		/// Hides the base Clone so callers get the derived type. CloneCore always builds a
		/// BookSyncItem.
		/// </summary>
		public new BookSyncItem Clone()
		{
			return (BookSyncItem) CloneCore();
		}

		/// <summary>
		/// Throws SyncItemException rather than FormatException for any id that is not canonical.
		/// </summary>
		public static Guid ConvertIdToGuid(string id)
		{
			var guid = TryConvertIdToGuid(id);
			if (guid == null)
				throw new SyncItemException("ID must be in the format PBB:(guid). The GUID part should be all lowercase letters and numbers with no dashes.");
			return guid.Value;
		}

		/// <summary>
		/// Parsing alone is not enough. The id must also equal the string rebuilt from the parsed
		/// GUID. This rejects dashed or uppercase variants, so each book has exactly one accepted
		/// id. The prefix match is ordinal and case-sensitive, so "pbb:" fails.
		/// </summary>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid guid;
			return id != null && id.StartsWith(c_pbbIdPrefix, StringComparison.Ordinal) && GuidUtility.TryParse(id.Substring(c_pbbIdPrefix.Length), out guid) && id == ConvertIdToString(guid) ? guid : default(Guid?);
		}

		/// <summary>
		/// For example, this returns "PBB:" followed by 32 lowercase hex characters.
		/// </summary>
		public static string ConvertIdToString(Guid guid)
		{
			return c_pbbIdPrefix + guid.ToString("N");
		}

		/// <summary>
		/// The cover bytes are compared by content and the dictionary by entries, so clones compare
		/// as equivalent. Null and empty collections are not treated as the same here.
		/// </summary>
		protected override bool IsEquivalentToCore(SyncItem otherItem)
		{
			var other = otherItem as BookSyncItem;
			return other != null
				&& Title == other.Title
				&& EnumerableUtility.AreEqual(Paths, other.Paths)
				&& EnumerableUtility.AreEqual(Authors, other.Authors)
				&& Description == other.Description
				&& Language == other.Language
				&& Copyright == other.Copyright
				&& ResourceType == other.ResourceType
				&&  ArrayUtility.AreEqual(CoverImage, other.CoverImage)
				&& CoverImageId == other.CoverImageId
				&& CompiledDate == other.CompiledDate
				&& Equivalence.AreEquivalent(Metadata, other.Metadata)
				&& EnumerableUtility.AreEqual(ArticleContexts, other.ArticleContexts);
		}

		/// <summary>
		/// Uses the private copy constructor, so base-class state is copied through base(item).
		/// </summary>
		protected override SyncItem CloneCore()
		{
			return new BookSyncItem(this);
		}

		/// <summary>
		/// The only validation rule is that the id is in canonical PBB form.
		/// </summary>
		protected override void ValidateCore()
		{
			ConvertIdToGuid(Id);
		}

		/// <summary>
		/// Deep-copies collections, the cover bytes and the metadata, so editing the clone never
		/// changes the source.
		/// </summary>
		private BookSyncItem(BookSyncItem item) : base(item)
		{
			Title = item.Title;
			Paths = item.Paths.IfNotNull(x => x.ToList().AsReadOnly());
			Authors = item.Authors.IfNotNull(x => x.ToList().AsReadOnly());
			Description = item.Description;
			Language = item.Language;
			Copyright = item.Copyright;
			ResourceType = item.ResourceType;
			// Array.Clone returns object, so the result is cast back to byte[].
			CoverImage = (byte[]) item.CoverImage.IfNotNull(x => x.Clone());
			CoverImageId = item.CoverImageId;
			CompiledDate = item.CompiledDate;
			Metadata = item.Metadata.IfNotNull(x => x.Clone());
			// The dictionary entries are copied into a new read-only dictionary.
			ArticleContexts = item.ArticleContexts.IfNotNull(x => x.ToDictionary().AsReadOnly());
		}
	}
}
