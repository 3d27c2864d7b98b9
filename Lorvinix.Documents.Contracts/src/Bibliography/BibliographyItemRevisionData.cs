using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.ItemRevisions;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Bibliography
{
	/// <summary>
	/// One bibliography entry revision as exchanged with the service.
	/// </summary>
	public class BibliographyItemRevisionData
	{
		/// <summary>
		/// An empty guid is omitted from the JSON by DefaultValueHandling.Ignore.
		/// </summary>
		[JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Id{ get; set; }

		[JsonProperty("rev", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Revision{ get; set; }

		/// <summary>
		/// Identifier of the document from which a text range bibliography item was extracted.
		/// When the visual context of the bibliography item does not come from a document, this will be blank.
		/// </summary>
		[JsonProperty("docId", NullValueHandling = NullValueHandling.Ignore)]
		public string DocumentId{ get; set; }

		/// <summary>
		/// Identifies the Resource associated with this Bibliography Item.
		/// </summary>
		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId{ get; set; }

		/// <summary>
		/// Identifies the Resource metadata associated with this Bibliography Item.
		/// </summary>
		[JsonProperty("metadataVersion", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceMetadataVersion{ get; set; }

		/// <summary>
		/// Start position of the text block that this Bibliography Item represents.
		/// </summary>
		[JsonProperty("startPosition", NullValueHandling = NullValueHandling.Ignore)]
		public string StartPosition{ get; set; }

		/// <summary>
		/// End position of the text block that this Bibliography Item represents.
		/// </summary>
		[JsonProperty("endPosition", NullValueHandling = NullValueHandling.Ignore)]
		public string EndPosition{ get; set; }

		/// <summary>
		/// Custom key-value pairs associated with the Bibliography Item that fill in the blanks in the provided citation format.
		/// </summary>
		[JsonProperty("citationFields", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<string, string> CitationFields{ get; set; }

		[JsonProperty("hideArticleCitation", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
		public bool HideArticleCitation{ get; set; }

		/// <summary>
		/// Any content the user writes about the Bibliography Item.
		/// </summary>
		[JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Notes{ get; set; }

		public ItemRevisionId GetItemRevisionId()
		{
			return new ItemRevisionId { Id = Id, Revision = Revision };
		}

		public BibliographyItemRevisionData Clone()
		{
			return new BibliographyItemRevisionData
			{
				Id = Id,
				Revision = Revision,
				DocumentId = DocumentId,
				ResourceId = ResourceId,
				StartPosition = StartPosition,
				EndPosition = EndPosition,
				ResourceMetadataVersion = ResourceMetadataVersion,
				HideArticleCitation = HideArticleCitation,
				CitationFields = CitationFields == null ? null : new ReadOnlyDictionary<string, string>(CitationFields.ToDictionary()),
				Notes = Notes
			};
		}

		/// <summary>
		/// Tests two item revisions for equivalence. If either or both items are null then the result is false.
		/// </summary>
		/// <param name="other">Bibliography item revision to compare to this item revision.</param>
		/// <returns>True if two item revisions are equivalent and false otherwise.</returns>
		public bool IsEquivalentTo(BibliographyItemRevisionData other)
		{
			// Null other always gives false. CitationFields are compared by content, not
			// reference.
			return other != null &&
				other.Id == Id &&
				other.Revision == Revision &&
				other.DocumentId == DocumentId &&
				other.ResourceId == ResourceId &&
				other.StartPosition == StartPosition &&
				other.EndPosition == EndPosition &&
				other.HideArticleCitation == HideArticleCitation &&
				other.ResourceMetadataVersion == ResourceMetadataVersion &&
				other.CitationFields.AreEqual(CitationFields) &&
				other.Notes == Notes;
		}

		/// <summary>
		/// Validates that the fields are set correctly based on the server-side rules used so conflicts are checked for before 
		/// submitting.
		/// </summary>
		public void Validate()
		{
			// Checks stop at the first failure, so only one problem is reported per call.
			if (ResourceId == null)
			{
				throw new InvalidOperationException("Resource Id of bibliography item cannot be null");
			}
			else if (!ResourceIdUtility.IsLegalId(ResourceId))
			{
				throw new InvalidOperationException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", ResourceId));
			}
			else if (ResourceMetadataVersion == null)
			{
				throw new InvalidOperationException("Resource metadata version of bibliography item cannot be null");
			}
			else if (DocumentId == null)
			{
				throw new InvalidOperationException("Document Id of bibliography item cannot be null");
			}
		}

		/// <summary>
		/// Returns how many bytes is this BibliographyItemRevisionData serialized as JSON value. For performance reasons, the count
		/// is approximated. Some fudging may result in the count being more than actual serialized value one or two bytes.
		/// </summary>
		public int GetApproximateJsonByteCount()
		{
			// The counts here are fixed per-field overheads for quotes, key and separators; each
			// length is in characters, so non-ASCII text may be undercounted.
			int totalByteCount = 159;           // i.e. length of this JSON with values set to empty strings

			if (DocumentId != null)
			{
				// For example, a 32-character DocumentId adds 11 + 32 = 43.
				totalByteCount += 11 + DocumentId.Length;
			}
			if (ResourceId != null)
			{
				totalByteCount += 16 + ResourceId.Length;
			}
			if (ResourceMetadataVersion != null)
			{
				totalByteCount += 20 + ResourceMetadataVersion.Length;
			}
			if (StartPosition != null)
			{
				totalByteCount += 19 + StartPosition.Length;
			}
			if (EndPosition != null)
			{
				totalByteCount += 17 + EndPosition.Length;
			}
			if (CitationFields != null)
			{
				totalByteCount += 21;
				// Each citation pair adds 6 plus key and value lengths; a null value would throw
				// here.
				totalByteCount += CitationFields.Sum(x => 6 + x.Key.Length + x.Value.Length);
			}
			if (Notes != null)
			{
				totalByteCount += 11 + Notes.Length;
			}
			// The hide-article-citation flag is written only when it is true.
			if (HideArticleCitation)
				totalByteCount += 27;

			return totalByteCount;
		}
	}
}
