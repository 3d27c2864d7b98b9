/*
 * Describes one place a notes item is attached, tagged by Kind, and holds the rules for which of
 * its string fields each kind may set. Clone makes an independent copy, including a clone of the
 * nested UniversalTextRange. IsEquivalentTo compares every field. Validate throws
 * SyncItemException when the fields don't fit the kind. GetApproximateByteCount estimates the JSON
 * size, and NotesItemRevisionData adds these estimates up for its attachments.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using Libronix.Utility;
using Libronix.Utility.Json;
using Lorvinix.Documents.Contracts.NotesDocs.V4;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class AttachmentPoint : IHasEquivalence<AttachmentPoint>
	{
		/// <summary>
		/// Include together with DefaultValue(0) writes the kind to the JSON even when it is the
		/// enum's zero value.
		/// </summary>
		[JsonProperty("kind", DefaultValueHandling = DefaultValueHandling.Include), DefaultValue(0)]
		public NotesItemKind Kind { get; set; }

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }
		
		[JsonProperty("textRange", NullValueHandling = NullValueHandling.Ignore)]
		public string TextRange { get; set; }

		[JsonProperty("dataTypeName", NullValueHandling = NullValueHandling.Ignore)]
		public string DataTypeName { get; set; }

		[JsonProperty("reference", NullValueHandling = NullValueHandling.Ignore)]
		public string DataTypeReference { get; set; }

		[JsonProperty("headword", NullValueHandling = NullValueHandling.Ignore)]
		public string Headword { get; set; }

		[JsonProperty("headwordLanguage", NullValueHandling = NullValueHandling.Ignore)]
		public string HeadwordLanguage { get; set; }

		/// <summary>
		/// There is no JsonProperty attribute here, so the serializer's default name and null
		/// handling apply; in Validate, only the Wikipedia kind accepts a value here.
		/// </summary>
		public UniversalTextRangeDto UniversalTextRange { get; set; }

		public AttachmentPoint Clone()
		{
			return new AttachmentPoint
			{
				Kind = this.Kind,
				ResourceId = this.ResourceId,
				TextRange = this.TextRange,
				DataTypeName = this.DataTypeName,
				DataTypeReference = this.DataTypeReference,
				Headword = this.Headword,
				HeadwordLanguage = this.HeadwordLanguage,
				UniversalTextRange = this.UniversalTextRange == null ? null : this.UniversalTextRange.Clone()
			};
		}

		public bool IsEquivalentTo(AttachmentPoint other)
		{
			return other != null
				&& other.Kind == this.Kind
				&& other.ResourceId == this.ResourceId
				&& other.TextRange == this.TextRange
				&& other.DataTypeName == this.DataTypeName
				&& other.DataTypeReference == this.DataTypeReference
				&& other.Headword == this.Headword
				&& other.HeadwordLanguage == this.HeadwordLanguage
				&& Equivalence.AreEquivalent(other.UniversalTextRange, this.UniversalTextRange);
		}

		public void Validate()
		{
			// The resource id check runs first and for every kind, so an illegal id fails even for
			// kinds that later require ResourceId to be null.
			if (this.ResourceId != null && !ResourceIdUtility.IsLegalId(this.ResourceId))
			{
				throw new SyncItemException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", this.ResourceId));
			}

			// For TextRange, Reference and Headword, exactly that kind's two fields must be set
			// and every other field must be null; for example, a TextRange point that also has a
			// Headword fails.
			bool isStateValidForKind;
			switch (this.Kind)
			{
				case NotesItemKind.TextRange:
					isStateValidForKind =
						(this.ResourceId != null && this.TextRange != null
						&& this.DataTypeName == null && this.DataTypeReference == null
						&& this.HeadwordLanguage == null && this.Headword == null && this.UniversalTextRange == null);
					break;
				case NotesItemKind.Reference:
					isStateValidForKind =
						(this.DataTypeName != null && this.DataTypeReference != null
						&& this.ResourceId == null && this.TextRange == null
						&& this.HeadwordLanguage == null && this.Headword == null && this.UniversalTextRange == null);
					break;
				case NotesItemKind.Headword:
					isStateValidForKind =
						(this.Headword != null && this.HeadwordLanguage != null
						&& this.ResourceId == null && this.TextRange == null
						&& this.DataTypeName == null && this.DataTypeReference == null && this.UniversalTextRange == null);
					break;
				case NotesItemKind.Wikipedia:
					// A Wikipedia point needs only a valid UniversalTextRange and its other fields
					// are not checked; UniversalTextRangeDto.Validate throws its own message when
					// a part is missing or negative.
					if (this.UniversalTextRange != null)
					{
						this.UniversalTextRange.Validate();
						isStateValidForKind = true;
					}
					else
					{
						isStateValidForKind = false;
					}
					break;
				// An unrecognised kind throws its own message instead of the consistency message
				// below.
				default:
					throw new SyncItemException(StringUtility.FormatInvariant("Unknown kind: {0}", this.Kind));
			}
			if (!isStateValidForKind)
			{
				throw new SyncItemException(StringUtility.FormatInvariant("The object's state is not consistent with its kind: {0}", this.Kind));
			}
		}

		public int GetApproximateByteCount()
		{
			// Each constant is the quoted property name plus quotes, colon and separator; for
			// example, 16 for resourceId is 10 letters plus 6. With ResourceId "abc" and TextRange
			// "1-5", the result is 19 + 18 = 37. Kind adds nothing.
			int totalJsonByteCount = 0;

			if (this.ResourceId != null)
				totalJsonByteCount += 16 + this.ResourceId.Length;
			if (this.TextRange != null)
				totalJsonByteCount += 15 + this.TextRange.Length;
			if (this.DataTypeName != null)
				totalJsonByteCount += 18 + this.DataTypeName.Length;
			if (this.DataTypeReference != null)
				totalJsonByteCount += 15 + this.DataTypeReference.Length;
			if (this.Headword != null)
				totalJsonByteCount += 14 + this.Headword.Length;
			// HeadwordLanguage adds a fixed 27, whatever its length.
			if (this.HeadwordLanguage != null)
				totalJsonByteCount += 27;
			if (UniversalTextRange != null)
				totalJsonByteCount += this.UniversalTextRange.ToJsonByteCount();

			return totalJsonByteCount;
		}
	}
}
