// Stands in for Libronix.RichText (outside library): a link to a URI; a scoped element whose content is the linked text.
using System;
using System.Xml;
using System.Xml.Linq;

namespace Libronix.RichText
{
	/// <summary>
	/// A link to a URI around the elements up to the matching <see cref="RichTextEndElement"/>.
	/// </summary>
	public sealed class RichTextUriLink : RichTextElement
	{
		public override bool IsScoped => true;

		public bool IsLink { get; set; }

		public Uri Uri { get; set; }

		internal override void WriteAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString("IsLink", IsLink ? "true" : "false");
			if (Uri != null)
				writer.WriteAttributeString("Uri", Uri.OriginalString);
		}

		internal override void ReadAttributes(XElement element)
		{
			IsLink = (string) element.Attribute("IsLink") == "true";
			string uri = (string) element.Attribute("Uri");
			Uri = uri == null ? null : new Uri(uri, UriKind.RelativeOrAbsolute);
		}
	}
}
