// Stands in for Libronix.RichText (outside library): the rich-text element model. Rich text is a flat list of
// elements; a scoped element (paragraph, footnote) opens a scope that a later RichTextEndElement closes.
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
	}
}
