// Stands in for Libronix.RichText (outside library): closes the innermost open scoped element.
namespace Libronix.RichText
{
	/// <summary>
	/// Closes the innermost open scoped element.
	/// </summary>
	public sealed class RichTextEndElement : RichTextElement
	{
	}
}
