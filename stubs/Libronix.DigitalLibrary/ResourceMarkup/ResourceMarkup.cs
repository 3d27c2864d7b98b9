// Stands in for Libronix.DigitalLibrary.ResourceMarkup (outside library): markup drawn over a resource's text, read from
// its XML form (an element named after the markup type, its values as kebab-case attributes; colours as signed ARGB
// integers or "#AARRGGBB").
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using Libronix.Utility;

namespace Libronix.DigitalLibrary
{
	public abstract class ResourceMarkup
	{
		/// <summary>
		/// Reads markup from its XML element. Throws <see cref="NotSupportedException"/> for an unknown markup type and
		/// <see cref="XmlException"/> for a value that can't be read.
		/// </summary>
		public static ResourceMarkup Create(XElement element)
		{
			switch (element.Name.LocalName)
			{
			case "ResourceMarkupGroup":
				return new ResourceMarkupGroup(element);
			case "BorderResourceMarkup":
				return new BorderResourceMarkup(element);
			case "FontPropertiesResourceMarkup":
				return new FontPropertiesResourceMarkup(element);
			case "ImageResourceMarkup":
				return new ImageResourceMarkup(element);
			case "LinkResourceMarkup":
				return new LinkResourceMarkup(element);
			case "TextEffectResourceMarkup":
				return new TextEffectResourceMarkup(element);
			case "TextInsertResourceMarkup":
				return new TextInsertResourceMarkup(element);
			default:
				throw new NotSupportedException("Unsupported resource markup: " + element.Name.LocalName);
			}
		}

		private protected static string ReadString(XElement element, string name) => (string) element.Attribute(name);

		private protected static T? ReadEnum<T>(XElement element, string name) where T : struct, Enum
		{
			string value = ReadString(element, name);
			if (value == null)
				return null;
			if (value.Length == 0 || !char.IsLetter(value, 0) || !Enum.TryParse(value, false, out T result))
				throw CreateException(element, name, value);
			return result;
		}

		private protected static double? ReadDouble(XElement element, string name)
		{
			string value = ReadString(element, name);
			if (value == null)
				return null;
			if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
				throw CreateException(element, name, value);
			return result;
		}

		private protected static int? ReadInt32(XElement element, string name)
		{
			string value = ReadString(element, name);
			if (value == null)
				return null;
			if (!int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int result))
				throw CreateException(element, name, value);
			return result;
		}

		private protected static bool? ReadBoolean(XElement element, string name)
		{
			string value = ReadString(element, name);
			if (value == null)
				return null;
			if (!bool.TryParse(value, out bool result))
				throw CreateException(element, name, value);
			return result;
		}

		/// <summary>
		/// A signed ARGB integer ("-256") or "#AARRGGBB".
		/// </summary>
		private protected static Color32? ReadColor(XElement element, string name)
		{
			string value = ReadString(element, name);
			if (value == null)
				return null;
			if (value.StartsWith("#", StringComparison.Ordinal))
				return Color32.TryParseInvariant(value) ?? throw CreateException(element, name, value);
			return Color32.FromArgb(ReadInt32(element, name).Value);
		}

		private protected static Uri ReadUri(XElement element, string name)
		{
			string value = ReadString(element, name);
			if (value == null)
				return null;
			if (!Uri.TryCreate(value, UriKind.Absolute, out Uri result))
				throw CreateException(element, name, value);
			return result;
		}

		private static XmlException CreateException(XElement element, string name, string value) =>
			new XmlException(StringUtility.FormatInvariant("Invalid value '{0}' of {1} on {2}.", value, name, element.Name.LocalName));
	}
}
