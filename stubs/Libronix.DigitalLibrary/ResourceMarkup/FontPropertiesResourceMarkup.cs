// Stands in for Libronix.DigitalLibrary.FontPropertiesResourceMarkup (outside library): font changes for marked text.
using System.Xml.Linq;
using Libronix.RichText;
using Libronix.Utility;

namespace Libronix.DigitalLibrary
{
	public sealed class FontPropertiesResourceMarkup : ResourceMarkup
	{
		internal FontPropertiesResourceMarkup(XElement element)
		{
			FontFamily = ReadString(element, "font-name");
			FontSize = ReadDouble(element, "font-size");
			RelativeFontSize = ReadDouble(element, "relative-font-size");
			FontItalic = ReadBoolean(element, "font-italic");
			FontCapitals = ReadEnum<RichTextFontCapitals>(element, "font-capitals");
			FontVariant = ReadEnum<RichTextFontVariant>(element, "font-variant");
			FontColor = ReadColor(element, "font-color");
			FontWeight = ReadEnum<RichTextFontWeight>(element, "font-weight");
		}

		public string FontFamily { get; }

		public double? FontSize { get; }

		/// <summary>
		/// Percent of the surrounding font size.
		/// </summary>
		public double? RelativeFontSize { get; }

		public bool? FontItalic { get; }

		public RichTextFontCapitals? FontCapitals { get; }

		public RichTextFontVariant? FontVariant { get; }

		public Color32? FontColor { get; }

		public RichTextFontWeight? FontWeight { get; }
	}
}
