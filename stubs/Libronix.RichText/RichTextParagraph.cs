// Stands in for Libronix.RichText (outside library): a paragraph (a block), closed by a RichTextEndElement.
namespace Libronix.RichText
{
	/// <summary>
	/// A paragraph; the elements up to the matching end element are its content.
	/// </summary>
	public sealed class RichTextParagraph : RichTextElement
	{
		public override bool IsScoped => true;
	}
}
