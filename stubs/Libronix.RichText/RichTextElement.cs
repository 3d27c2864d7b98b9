// Stands in for Libronix.RichText (outside library): the rich-text element model. Rich text is a flat list of
// elements; a scoped element (paragraph, footnote) opens a scope that a later RichTextEndElement closes.
using System.Xml;
using System.Xml.Linq;

namespace Libronix.RichText
{
	/// <summary>
	/// One element of a flat rich-text list.
	/// </summary>
	public abstract class RichTextElement
	{
		/// <summary>
		/// True for elements that open a scope closed by a later <see cref="RichTextEndElement"/>.
		/// </summary>
		public virtual bool IsScoped => false;

		/// <summary>
		/// Writes the element's own values as XML attributes.
		/// </summary>
		internal virtual void WriteAttributes(XmlWriter writer)
		{
		}

		/// <summary>
		/// Reads the element's own values from XML attributes.
		/// </summary>
		internal virtual void ReadAttributes(XElement element)
		{
		}
	}
}
