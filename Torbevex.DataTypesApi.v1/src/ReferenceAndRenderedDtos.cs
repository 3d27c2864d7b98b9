using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The format to use for references.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(ReferenceFormatJsonConverter))]
	public readonly partial struct ReferenceFormat : IEquatable<ReferenceFormat>
	{
		/// <summary>
		/// Creates a value from a string; if the string is null, a default value is returned.
		/// </summary>
		public ReferenceFormat(string? value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the reference format as a string.
		/// </summary>
		public override string ToString()
		{
			return m_value ?? "";
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equivalent to the specified reference format.
		/// </summary>
		public bool Equals(ReferenceFormat other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to the specified object.
		/// </summary>
		public override bool Equals(object? obj)
		{
			return obj is ReferenceFormat && Equals((ReferenceFormat) obj);
		}

		/// <summary>
		/// Indicates whether the left reference format is equivalent to the right reference format.
		/// </summary>
		public static bool operator ==(ReferenceFormat left, ReferenceFormat right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Indicates whether the left reference format is not equivalent to the right reference format.
		/// </summary>
		public static bool operator !=(ReferenceFormat left, ReferenceFormat right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// raw
		/// </summary>
		public static readonly ReferenceFormat Raw = new ReferenceFormat("raw");
		/// <summary>
		/// uri
		/// </summary>
		public static readonly ReferenceFormat Uri = new ReferenceFormat("uri");

		/// <summary>
		/// Returns a value indicating whether this instance is one of the defined constants.
		/// </summary>
		public bool IsDefined() => Equals(Raw) || Equals(Uri);

			public sealed class ReferenceFormatJsonConverter : ServiceEnumJsonConverter<ReferenceFormat>
			{
				protected override ReferenceFormat CreateCore(string value) => new ReferenceFormat(value);
			}

		private readonly string? m_value;
		}

	/// <summary>
	/// A representation of a reference (with or without metadata).
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ReferenceIdDto : ServiceDto<ReferenceIdDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public ReferenceIdDto()
		{
		}

		/// <summary>
		/// The raw reference string, encoded as a URI.
		/// </summary>
		public string? Raw { get; set; }

		/// <summary>
		/// The URI to identify the reference, referring to the data type dictionary and possibly to a reference extension or resource.
		/// </summary>
		public string? Uri { get; set; }

		/// <summary>
		/// The reference data type, if specified.
		/// </summary>
		public DataTypeIdDto DataType { get; set; }

		/// <summary>
		/// The text of the ambiguous reference; set for references with a URI that start with urn:torbevex.com:ambiguous:.
		/// </summary>
		public string? Text { get; set; }

		/// <summary>
		/// The language of the ambiguous text; set for references with a URI that start with urn:torbevex.com:ambiguous:.
		/// </summary>
		public string? Language { get; set; }

		/// <summary>
		/// The reference range, if applicable.
		/// </summary>
		public ReferenceRangeIdDto Range { get; set; }

		/// <summary>
		/// A unicode abbreviated Bible reference (also know as Lorvinix reference), if applicable.
		/// </summary>
		public BibleReferenceDto Bible { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceIdDto? other)
		{
			return other is object
				&& Raw == other.Raw
				&& Uri == other.Uri
				&& ServiceDataUtility.AreEquivalentDtos(DataType, other.DataType)
				&& Text == other.Text
				&& Language == other.Language
				&& ServiceDataUtility.AreEquivalentDtos(Range, other.Range)
				&& ServiceDataUtility.AreEquivalentDtos(Bible, other.Bible);
		}
	}

	/// <summary>
	/// A reference range.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ReferenceRangeDto : ServiceDto<ReferenceRangeDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public ReferenceRangeDto()
		{
		}

		/// <summary>
		/// The start of the range.
		/// </summary>
		public ReferenceDto Start { get; set; }

		/// <summary>
		/// The first reference past the end of the range.
		/// </summary>
		public ReferenceDto End { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceRangeDto? other)
		{
			return other is object
				&& ServiceDataUtility.AreEquivalentDtos(Start, other.Start)
				&& ServiceDataUtility.AreEquivalentDtos(End, other.End);
		}
	}

	/// <summary>
	/// A reference range id.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ReferenceRangeIdDto : ServiceDto<ReferenceRangeIdDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public ReferenceRangeIdDto()
		{
		}

		/// <summary>
		/// The start of the range.
		/// </summary>
		public ReferenceIdDto Start { get; set; }

		/// <summary>
		/// The first reference past the end of the range.
		/// </summary>
		public ReferenceIdDto End { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceRangeIdDto? other)
		{
			return other is object
				&& ServiceDataUtility.AreEquivalentDtos(Start, other.Start)
				&& ServiceDataUtility.AreEquivalentDtos(End, other.End);
		}
	}

	/// <summary>
	/// Settings for serializing a reference.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ReferenceSettingsDto : ServiceDto<ReferenceSettingsDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public ReferenceSettingsDto()
		{
		}

		/// <summary>
		/// The format to use.
		/// </summary>
		public ReferenceFormat? Format { get; set; }

		/// <summary>
		/// Settings for the reference data type.
		/// </summary>
		public DataTypeSettingsDto DataTypeSettings { get; set; }

		/// <summary>
		/// Settings for the rendered reference data type.
		/// </summary>
		public RenderedReferenceSettingsDto RenderedSettings { get; set; }

		/// <summary>
		/// Settings for reference ranges.
		/// </summary>
		public ReferenceSettingsDto RangeSettings { get; set; }

		/// <summary>
		/// Controls whether the sort key field is included (if available).
		/// </summary>
		public bool? SortKeyField { get; set; }

		/// <summary>
		/// Controls whether the start sort key field is included (if available).
		/// </summary>
		public bool? StartSortKeyField { get; set; }

		public bool? PastEndSortKeyField { get; set; }

		/// <summary>
		/// Controls whether the 'bible' field is included (if available).
		/// </summary>
		public bool? BibleField { get; set; }

		/// <summary>
		/// Settings for morph references.
		/// </summary>
		public MorphReferenceSettingsDto MorphSettings { get; set; }

		/// <summary>
		/// Controls whether the 'lemma' field is included (if available).
		/// </summary>
		public bool? LemmaField { get; set; }

		/// <summary>
		/// Settings for the narrow superset of a reference.
		/// </summary>
		public ReferenceSettingsDto NarrowSupersetSettings { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceSettingsDto? other)
		{
			return other is object
				&& Format == other.Format
				&& ServiceDataUtility.AreEquivalentDtos(DataTypeSettings, other.DataTypeSettings)
				&& ServiceDataUtility.AreEquivalentDtos(RenderedSettings, other.RenderedSettings)
				&& ServiceDataUtility.AreEquivalentDtos(RangeSettings, other.RangeSettings)
				&& SortKeyField == other.SortKeyField
				&& StartSortKeyField == other.StartSortKeyField
				&& PastEndSortKeyField == other.PastEndSortKeyField
				&& BibleField == other.BibleField
				&& ServiceDataUtility.AreEquivalentDtos(MorphSettings, other.MorphSettings)
				&& LemmaField == other.LemmaField
				&& ServiceDataUtility.AreEquivalentDtos(NarrowSupersetSettings, other.NarrowSupersetSettings);
		}
	}

	/// <summary>
	/// The rendered reference data.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class RenderedDataTypeDto : ServiceDto<RenderedDataTypeDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public RenderedDataTypeDto()
		{
		}

		/// <summary>
		/// A plain text representation of the rendered reference.
		/// </summary>
		public string? Text { get; set; }

		/// <summary>
		/// An XML representation of the rendered text that includes bold, italic, subscript, superscript, and underline formatting.
		/// </summary>
		public string? RichTextXml { get; set; }

		/// <summary>
		/// The language of the rendered reference.
		/// </summary>
		public string? Language { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(RenderedDataTypeDto? other)
		{
			return other is object
				&& Text == other.Text
				&& RichTextXml == other.RichTextXml
				&& Language == other.Language;
		}
	}

	/// <summary>
	/// The rendering settings for the reference data type.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class RenderedDataTypeSettingsDto : ServiceDto<RenderedDataTypeSettingsDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public RenderedDataTypeSettingsDto()
		{
		}

		/// <summary>
		/// The language to render.
		/// </summary>
		public string? Language { get; set; }

		/// <summary>
		/// The style to use.
		/// </summary>
		public RenderedDataTypeStyle? Style { get; set; }

		/// <summary>
		/// Controls whether the RichTextXml field is included (or is ignored if the flag is false or unspecified).
		/// </summary>
		public bool? RichTextXmlField { get; set; }

		/// <summary>
		/// Controls whether the Language field is included (or is ignored if the flag is false or unspecified).
		/// </summary>
		public bool? LanguageField { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(RenderedDataTypeSettingsDto? other)
		{
			return other is object
				&& Language == other.Language
				&& Style == other.Style
				&& RichTextXmlField == other.RichTextXmlField
				&& LanguageField == other.LanguageField;
		}
	}

	/// <summary>
	/// The style to use for rendering the data type.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(RenderedDataTypeStyleJsonConverter))]
	public readonly partial struct RenderedDataTypeStyle : IEquatable<RenderedDataTypeStyle>
	{
		/// <summary>
		/// Creates a value from a string; if the string is null, a default value is returned.
		/// </summary>
		public RenderedDataTypeStyle(string? value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the rendered data type style as a string.
		/// </summary>
		public override string ToString()
		{
			return m_value ?? "";
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equivalent to the specified rendered data type style.
		/// </summary>
		public bool Equals(RenderedDataTypeStyle other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to the specified object.
		/// </summary>
		public override bool Equals(object? obj)
		{
			return obj is RenderedDataTypeStyle && Equals((RenderedDataTypeStyle) obj);
		}

		/// <summary>
		/// Indicates whether the left rendered data type style is equivalent to the right rendered data type style.
		/// </summary>
		public static bool operator ==(RenderedDataTypeStyle left, RenderedDataTypeStyle right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Indicates whether the left rendered data type style is not equivalent to the right rendered data type style.
		/// </summary>
		public static bool operator !=(RenderedDataTypeStyle left, RenderedDataTypeStyle right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// The full title of the data type.
		/// </summary>
		public static readonly RenderedDataTypeStyle Title = new RenderedDataTypeStyle("title");
		/// <summary>
		/// The abbreviated title of the data type.
		/// </summary>
		public static readonly RenderedDataTypeStyle AbbreviatedTitle = new RenderedDataTypeStyle("abbreviatedTitle");
		/// <summary>
		/// A searchable, friendly alias for the data type.
		/// </summary>
		public static readonly RenderedDataTypeStyle Alias = new RenderedDataTypeStyle("alias");

		/// <summary>
		/// Returns a value indicating whether this instance is one of the defined constants.
		/// </summary>
		public bool IsDefined() => Equals(Title) || Equals(AbbreviatedTitle) || Equals(Alias);

			public sealed class RenderedDataTypeStyleJsonConverter : ServiceEnumJsonConverter<RenderedDataTypeStyle>
			{
				protected override RenderedDataTypeStyle CreateCore(string value) => new RenderedDataTypeStyle(value);
			}

		private readonly string? m_value;
		}

	/// <summary>
	/// The rendered reference data.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class RenderedReferenceDto : ServiceDto<RenderedReferenceDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public RenderedReferenceDto()
		{
		}

		/// <summary>
		/// A plain text representation of the rendered reference.
		/// </summary>
		public string? Text { get; set; }

		/// <summary>
		/// An XML representation of the rendered text that includes bold, italic, subscript, superscript, and underline formatting.
		/// </summary>
		public string? RichTextXml { get; set; }

		/// <summary>
		/// The language of the rendered reference.
		/// </summary>
		public string? Language { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(RenderedReferenceDto? other)
		{
			return other is object
				&& Text == other.Text
				&& RichTextXml == other.RichTextXml
				&& Language == other.Language;
		}
	}

	/// <summary>
	/// The rendering settings for reference.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class RenderedReferenceSettingsDto : ServiceDto<RenderedReferenceSettingsDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public RenderedReferenceSettingsDto()
		{
		}

		/// <summary>
		/// The language to render.
		/// </summary>
		public string? Language { get; set; }

		/// <summary>
		/// The style to use.
		/// </summary>
		public RenderedReferenceStyle? Style { get; set; }

		/// <summary>
		/// Controls whether the RichTextXml field is included (or is ignored if the flag is false or unspecified).
		/// </summary>
		public bool? RichTextXmlField { get; set; }

		/// <summary>
		/// The context in which the reference is being rendered.
		/// </summary>
		public ReferenceContextDto Context { get; set; }

		/// <summary>
		/// Controls whether the Language field is included (or is ignored if the flag is false or unspecified).
		/// </summary>
		public bool? LanguageField { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(RenderedReferenceSettingsDto? other)
		{
			return other is object
				&& Language == other.Language
				&& Style == other.Style
				&& RichTextXmlField == other.RichTextXmlField
				&& ServiceDataUtility.AreEquivalentDtos(Context, other.Context)
				&& LanguageField == other.LanguageField;
		}
	}

	/// <summary>
	/// The style to use for rendering the reference.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(RenderedReferenceStyleJsonConverter))]
	public readonly partial struct RenderedReferenceStyle : IEquatable<RenderedReferenceStyle>
	{
		/// <summary>
		/// Creates a value from a string; if the string is null, a default value is returned.
		/// </summary>
		public RenderedReferenceStyle(string? value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the rendered reference style as a string.
		/// </summary>
		public override string ToString()
		{
			return m_value ?? "";
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equivalent to the specified rendered reference style.
		/// </summary>
		public bool Equals(RenderedReferenceStyle other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to the specified object.
		/// </summary>
		public override bool Equals(object? obj)
		{
			return obj is RenderedReferenceStyle && Equals((RenderedReferenceStyle) obj);
		}

		/// <summary>
		/// Indicates whether the left rendered reference style is equivalent to the right rendered reference style.
		/// </summary>
		public static bool operator ==(RenderedReferenceStyle left, RenderedReferenceStyle right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Indicates whether the left rendered reference style is not equivalent to the right rendered reference style.
		/// </summary>
		public static bool operator !=(RenderedReferenceStyle left, RenderedReferenceStyle right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// The long title.
		/// </summary>
		public static readonly RenderedReferenceStyle Long = new RenderedReferenceStyle("long");
		/// <summary>
		/// The medium length title.
		/// </summary>
		public static readonly RenderedReferenceStyle Medium = new RenderedReferenceStyle("medium");
		/// <summary>
		/// The shortest title.
		/// </summary>
		public static readonly RenderedReferenceStyle Short = new RenderedReferenceStyle("short");
		/// <summary>
		/// The suggested style for titles that will be displayed to users on the Torbevex Sites.
		/// </summary>
		public static readonly RenderedReferenceStyle Display = new RenderedReferenceStyle("display");

		/// <summary>
		/// Returns a value indicating whether this instance is one of the defined constants.
		/// </summary>
		public bool IsDefined() => Equals(Long) || Equals(Medium) || Equals(Short) || Equals(Display);

			public sealed class RenderedReferenceStyleJsonConverter : ServiceEnumJsonConverter<RenderedReferenceStyle>
			{
				protected override RenderedReferenceStyle CreateCore(string value) => new RenderedReferenceStyle(value);
			}

		private readonly string? m_value;
		}

	/// <summary>
	/// Transforms a collection of references based on the parameters passed in.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class TransformReferencesRequestDto : ServiceDto<TransformReferencesRequestDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public TransformReferencesRequestDto()
		{
		}

		/// <summary>
		/// The references to transform.
		/// </summary>
		public IReadOnlyList<ReferenceIdDto> Items { get; set; }

		/// <summary>
		/// Whether to sort the references.
		/// </summary>
		public bool? Sort { get; set; }

		/// <summary>
		/// Whether to merge the intersecting references.
		/// </summary>
		public bool? Merge { get; set; }

		/// <summary>
		/// The reference data type to convert to.
		/// </summary>
		public DataTypeIdDto ConvertTo { get; set; }

		/// <summary>
		/// Any reference serialization settings.
		/// </summary>
		public ReferenceSettingsDto Settings { get; set; }

		/// <summary>
		/// Any rendered reference serialization settings.
		/// </summary>
		public RenderedReferenceSettingsDto RenderedSettings { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(TransformReferencesRequestDto? other)
		{
			return other is object
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
				&& Sort == other.Sort
				&& Merge == other.Merge
				&& ServiceDataUtility.AreEquivalentDtos(ConvertTo, other.ConvertTo)
				&& ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings)
				&& ServiceDataUtility.AreEquivalentDtos(RenderedSettings, other.RenderedSettings);
		}
	}

	/// <summary>
	/// Transforms a collection of references.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class TransformReferencesResponseDto : ServiceDto<TransformReferencesResponseDto>
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public TransformReferencesResponseDto()
		{
		}

		/// <summary>
		/// The reference(s) that result from the transformation.
		/// </summary>
		public IReadOnlyList<ReferenceDto> Items { get; set; }

		/// <summary>
		/// The rendered reference(s) that result from the transformation.
		/// </summary>
		public RenderedReferenceDto Rendered { get; set; }

		/// <summary>
		/// Compares the DTO to another instance, ignoring unknown (unused) fields.
		/// </summary>
		public override bool IsEquivalentTo(TransformReferencesResponseDto? other)
		{
			return other is object
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
				&& ServiceDataUtility.AreEquivalentDtos(Rendered, other.Rendered);
		}
	}
}
