/*
 * Describes where a notes item is anchored, as one of the kinds handled in Validate, each kind
 * using its own subset of the properties; Json.NET attributes leave unset members out of the
 * payload. Validate checks the filled fields against Kind. Clone and IsEquivalentTo copy and
 * compare every field. GetApproximateByteCount estimates the serialized size from the string
 * lengths without serializing the strings.
 */
using System;
using System.ComponentModel;
using Libronix.Utility;
using Libronix.Utility.Json;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class AttachmentPoint : IHasEquivalence<AttachmentPoint>
#region Members

	{
#region Construction

		public AttachmentPoint()
		{
		}

#endregion

#region Public Properties

		/// <summary>
		/// When Kind holds the enum's default value it is left out of the JSON; because the
		/// constructor sets nothing, a payload without "kind" deserializes back to that same
		/// default.
		/// </summary>
		[JsonProperty("kind", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(default(NotesItemKind))]
		public NotesItemKind Kind { get; set; }

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public String ResourceId { get; set; }

		#region TextRange

		[JsonProperty("textRange", NullValueHandling = NullValueHandling.Ignore)]
		public String TextRange { get; set; }

		#endregion

		#region Reference

		[JsonProperty("dataTypeName", NullValueHandling = NullValueHandling.Ignore)]
		public String DataTypeName { get; set; }

		[JsonProperty("reference", NullValueHandling = NullValueHandling.Ignore)]
		public String DataTypeReference { get; set; }

		#endregion

		#region Headword

		[JsonProperty("headword", NullValueHandling = NullValueHandling.Ignore)]
		public String Headword { get; set; }

		[JsonProperty("headwordLanguage", NullValueHandling = NullValueHandling.Ignore)]
		public String HeadwordLanguage { get; set; }

		#endregion

		#region Wikipedia specific

		/// <summary>
		/// Carries no JsonProperty attribute, so Json.NET writes it under its property name and
		/// applies the serializer's own null handling, unlike its siblings.
		/// </summary>
		public UniversalTextRangeDto UniversalTextRange { get; set; }

		#endregion

#endregion

#region Other Public Methods

		/// <summary>
		/// Strings are immutable, so sharing them is enough; only UniversalTextRange is cloned, and
		/// a null range stays null.
		/// </summary>
		public AttachmentPoint Clone()
		{
			return new AttachmentPoint
			{
				Kind = Kind,
				ResourceId = ResourceId,
				TextRange = TextRange,
				DataTypeName = DataTypeName,
				DataTypeReference = DataTypeReference,
				Headword = Headword,
				HeadwordLanguage = HeadwordLanguage,
				UniversalTextRange = UniversalTextRange == null ? null : UniversalTextRange.Clone()
			};
		}

		public Boolean IsEquivalentTo(AttachmentPoint other)
		{
			return other != null
					&& other.Kind == Kind
					&& other.ResourceId == ResourceId
					&& other.TextRange == TextRange
					&& other.DataTypeName == DataTypeName
					&& other.DataTypeReference == DataTypeReference
					&& other.Headword == Headword
					&& other.HeadwordLanguage == HeadwordLanguage
					&& Equivalence.AreEquivalent(other.UniversalTextRange, UniversalTextRange);
		}

		public void Validate()
		{
			// The resource id is checked before the kind, so a malformed id fails even when the
			// kind would forbid a resource id anyway.
			if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
				throw new SyncItemException("Invalid resource id: '{0}'".FormatInvariant(ResourceId));

			switch (Kind)
			{
				case NotesItemKind.TextRange:
					if (
						ResourceId == null || TextRange == null
						|| DataTypeName != null || DataTypeReference != null
						|| HeadwordLanguage != null || Headword != null
						|| UniversalTextRange != null
						)
					{
						throw new SyncItemException("The object's state is not consistent with its kind: {0}".FormatInvariant(Kind));
					}
					break;
				case NotesItemKind.Reference:
					if (
						DataTypeName == null || DataTypeReference == null
						|| ResourceId != null || TextRange != null
						|| HeadwordLanguage != null || Headword != null
						|| UniversalTextRange != null
						)
					{
						throw new SyncItemException("The object's state is not consistent with its kind: {0}".FormatInvariant(Kind));
					}
					break;
				case NotesItemKind.Headword:
					if (
						Headword == null || HeadwordLanguage == null
						|| ResourceId != null || TextRange != null
						|| DataTypeName != null || DataTypeReference != null
						|| UniversalTextRange != null
						)
					{
						throw new SyncItemException("The object's state is not consistent with its kind: {0}".FormatInvariant(Kind));
					}
					break;
				// Unlike the other kinds, only the presence of UniversalTextRange is required
				// here; the string fields are not checked for this kind, and the range then
				// validates itself.
				case NotesItemKind.Wikipedia:
					if (UniversalTextRange == null)
						throw new SyncItemException("The object's state is not consistent with its kind: {0}".FormatInvariant(Kind));
					UniversalTextRange.Validate();
					break;
				// Any kind value without a case above is rejected.
				default:
					throw new SyncItemException("Unknown kind: {0}".FormatInvariant(Kind));
			}
		}

		/// <summary>
		/// Sums a fixed overhead plus the string length for each non-null field; for example a
		/// 10-character ResourceId and a 20-character TextRange give 16+10 + 15+20 = 61.
		/// HeadwordLanguage adds a flat 27 whatever its length, and the universal range is measured
		/// by serializing it to JSON.
		/// </summary>
		public int GetApproximateByteCount()
		{
			int byteCount = 0;
			if (ResourceId != null)
				byteCount += 16 + ResourceId.Length;
			if (TextRange != null)
				byteCount += 15 + TextRange.Length;
			if (DataTypeName != null)
				byteCount += 18 + DataTypeName.Length;
			if (DataTypeReference != null)
				byteCount += 15 + DataTypeReference.Length;
			if (Headword != null)
				byteCount += 14 + Headword.Length;
			if (HeadwordLanguage != null)
				byteCount += 27;
			if (UniversalTextRange != null)
				byteCount += JsonUtility.ToJsonByteCount(UniversalTextRange);
			return byteCount;
		}

#endregion

#endregion
	}
}
