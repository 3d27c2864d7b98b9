// Stands in for Libronix.RichText (outside library): an inline picture or other media given by URI.
using System;
using System.Xml;
using System.Xml.Linq;

namespace Libronix.RichText
{
	/// <summary>
	/// Inline media (such as an image) shown from a URI.
	/// </summary>
	public sealed class RichTextUriMedia : RichTextElement
	{
		public Uri Uri { get; set; }

		internal override void WriteAttributes(XmlWriter writer)
		{
			if (Uri != null)
				writer.WriteAttributeString("Uri", Uri.OriginalString);
		}

		internal override void ReadAttributes(XElement element)
		{
			string uri = (string) element.Attribute("Uri");
			Uri = uri == null ? null : new Uri(uri, UriKind.RelativeOrAbsolute);
		}
	}
}
