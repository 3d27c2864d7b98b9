// Stands in for Libronix.RichText (outside library): a footnote, closed by a RichTextEndElement.
namespace Libronix.RichText
{
	/// <summary>
	/// A footnote; the elements up to the matching end element are its text.
	/// </summary>
	public sealed class RichTextFootnote : RichTextElement
	{
		public override bool IsScoped => true;
	}
}
