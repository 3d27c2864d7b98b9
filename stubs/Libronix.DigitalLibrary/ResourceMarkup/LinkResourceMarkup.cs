// Stands in for Libronix.DigitalLibrary.LinkResourceMarkup (outside library): marked text made a link (attribute link-uri).
using System.Xml.Linq;
using Libronix.RichText;

namespace Libronix.DigitalLibrary
{
	public sealed class LinkResourceMarkup : ResourceMarkup
	{
		internal LinkResourceMarkup(XElement element)
		{
			LinkData = new RichTextUriLink { IsLink = true, Uri = ReadUri(element, "link-uri") };
		}

		/// <summary>
		/// The scoped rich-text element that opens the link.
		/// </summary>
		public RichTextElement LinkData { get; }
	}
}
