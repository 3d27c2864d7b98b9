/*
 * Json.NET data shapes for visual filter markups. Each markup variant implements
 * IVisualFilterMarkupDto and reports a fixed Type tag from a getter-only property, which is
 * written on output but cannot be set from input. VisualFilterMarkupDto wraps one variant under
 * that tag, and VisualFilterMarkupsDto bundles the wrappers with ranges, border styles and pens.
 * Json.NET's Ignore setting drops a property only when its value is null. On non-nullable bool and
 * double properties it therefore never applies, and false or 0 is still written.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace TalsaRex.v1.Models.LibApi
{
	/// <summary>
	/// MarkupUtility.GetVisualFilterMarkupDto fills Type and the one property matching the
	/// variant's class. The rest stay null and are omitted, so a text-effect markup serializes as
	/// just Type and TextEffect.
	/// </summary>
	public sealed class VisualFilterMarkupDto
	{
		public string Type { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public BorderMarkupDto Border { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public FontPropertiesMarkupDto FontProperties { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ImageMarkupDto Image { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public LinkMarkupDto Link { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public MarkupGroupMarkupDto Group { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public TextEffectMarkupDto TextEffect { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public TextInsertMarkupDto TextInsert { get; set; }
	}

	/// <summary>
	/// The collections here carry no Ignore setting, so an unset one is written as null; Error and
	/// Identifier appear only when set. VisualFilterMarkupUtility produces one of these for each
	/// note kind within a text range.
	/// </summary>
	public class VisualFilterMarkupsDto
	{
		public ReadOnlyCollection<VisualFilterMarkupDto> Markups { get; set; }
		public ReadOnlyCollection<RangeDto> Ranges { get; set; }
		public ReadOnlyCollection<BorderStyleDto> BorderStyles { get; set; }
		public ReadOnlyCollection<PenDto> Pens { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Error { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Identifier { get; set; }
	}

	/// <summary>
	/// Start and End are nullable and are written even when null. Markup, RangeIdentifier and
	/// GroupIdentifier are always written too.
	/// </summary>
	public class RangeDto
	{
		public int? Start { get; set; }
		public int? End { get; set; }
		public int Markup { get; set; }
		public string RangeIdentifier { get; set; }
		public string GroupIdentifier { get; set; }
	}

	/// <summary>
	/// Besides its tag, BorderStyle, both margin flags and CornerRadius are always written.
	/// </summary>
	public class BorderMarkupDto : IVisualFilterMarkupDto
	{
		public string Type => "border-markup";
		public int BorderStyle { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasStartingMargin { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasEndingMargin { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double CornerRadius { get; set; }
	}

	/// <summary>
	/// Every property is nullable, so only the font settings actually set reach the JSON. Casing
	/// and Variant can take the results of MarkupUtility's capitals and variant converters, whose
	/// null result leaves them out.
	/// </summary>
	public class FontPropertiesMarkupDto : IVisualFilterMarkupDto
	{
		public string Type => "font-properties";
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string FontFamily { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? FontSize { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? RelativeFontSize { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? IsItalic { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Casing { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Variant { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Color { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Weight { get; set; }
	}

	/// <summary>
	/// Uri is always written; Position, Offset and Color only when set.
	/// </summary>
	public class ImageMarkupDto : IVisualFilterMarkupDto
	{
		public string Type => "image";
		public string Uri { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Position { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Offset { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Color { get; set; }
	}

	public class LinkMarkupDto : IVisualFilterMarkupDto
	{
		public string Type => "link";
		/// <summary>
		/// Holds the rich text as an XML string rather than as a parsed object.
		/// </summary>
		public string RichTextXml { get; set; }
	}

	public class MarkupGroupMarkupDto : IVisualFilterMarkupDto
	{
		public string Type => "markup-group";
		/// <summary>
		/// Lists the grouped markups as integers rather than as nested objects.
		/// </summary>
		public ReadOnlyCollection<int> Markups { get; set; }
	}

	/// <summary>
	/// Effect and CornerRadius are always written; Color only when set.
	/// </summary>
	public class TextEffectMarkupDto : IVisualFilterMarkupDto
	{
		public string Type => "text-effect";
		public string Effect { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Color { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double CornerRadius { get; set; }
	}

	/// <summary>
	/// RichTextXml is always written; Placement and Style only when set.
	/// </summary>
	public class TextInsertMarkupDto : IVisualFilterMarkupDto
	{
		public string Type => "text-insert";
		public string RichTextXml { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Placement { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Style { get; set; }
	}

	/// <summary>
	/// Pen and Count are always written, and each edge, line and margin flag appears as true or
	/// false.
	/// </summary>
	public class BorderStyleDto
	{
		public int Pen { get; set; }
		public int Count { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasTopBorder { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasRightBorder { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasBottomBorder { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasLeftBorder { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasUnderline { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasStrike { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasMarginStart { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasMarginEnd { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool HasTightUnderline { get; set; }
	}

	/// <summary>
	/// Color and Style drop out when null; Thickness is written even when it is 0.
	/// </summary>
	public class PenDto
	{
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Color { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Style { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double Thickness { get; set; }
	}
}
