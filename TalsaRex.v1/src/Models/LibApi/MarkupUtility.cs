/*
 * Helpers that turn rendering data into the string and DTO forms the markup DTOs hold. A typed
 * markup becomes a VisualFilterMarkupDto wrapper, colors and font enums become strings, and
 * PascalCase names become kebab-case.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using Libronix.RichText;
using Libronix.Utility;

namespace TalsaRex.v1.Models.LibApi
{
	internal static class MarkupUtility
	{
		/// <summary>
		/// Each as cast gives null unless markup is of that class, so only the matching property is
		/// set, and the null ones are left out of the JSON. A null markup throws on markup.Type.
		/// </summary>
		public static VisualFilterMarkupDto GetVisualFilterMarkupDto(IVisualFilterMarkupDto markup)
		{
			return new VisualFilterMarkupDto
			{
				Type = markup.Type,
				Border = markup as BorderMarkupDto,
				FontProperties = markup as FontPropertiesMarkupDto,
				Group = markup as MarkupGroupMarkupDto,
				Image = markup as ImageMarkupDto,
				Link = markup as LinkMarkupDto,
				TextEffect = markup as TextEffectMarkupDto,
				TextInsert = markup as TextInsertMarkupDto,
			};
		}

		/// <summary>
		/// A Color made by FromArgb has its hex ARGB value as its Name, so opaque red gives
		/// ffff0000.
		/// </summary>
		public static string ConvertColor32ToString(Color32 color) => Color.FromArgb(color.ToArgb()).Name;

		/// <summary>
		/// Null and unlisted enum values both give null.
		/// </summary>
		public static string ConvertRichTextFontCapitalsToString(RichTextFontCapitals? capitals)
		{
			if (capitals is null)
				return null;

			return capitals.Value switch
			{
				RichTextFontCapitals.Normal => "normal",
				RichTextFontCapitals.AllSmallCaps => "all-small-caps",
				RichTextFontCapitals.SmallCaps => "small-caps",
				RichTextFontCapitals.AllCaps => "all-caps",
				_ => null,
			};
		}

		public static string ConvertRichTextFontVariantToString(RichTextFontVariant? variant)
		{
			if (variant is null)
				return null;

			return variant.Value switch
			{
				RichTextFontVariant.Normal => "normal",
				RichTextFontVariant.Superscript => "superscript",
				RichTextFontVariant.Subscript => "subscript",
				_ => null,
			};
		}

		/// <summary>
		/// The regex matches the empty spot between a lowercase and an uppercase letter, so
		/// ShowPageNumbers becomes show-page-numbers. HTMLParser has no such spot and becomes
		/// htmlparser.
		/// </summary>
		public static string ConvertPascalCaseToKebabCase(string pascalCase) => s_lowerAdjacentToUpperAlphaRegex.Replace(pascalCase, "-").ToLowerInvariant();

		private static readonly Regex s_lowerAdjacentToUpperAlphaRegex = new(@"(?<=[a-z])(?=[A-Z])", RegexOptions.CultureInvariant);
	}
}
