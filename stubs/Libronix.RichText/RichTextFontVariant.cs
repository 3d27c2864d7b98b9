// Stands in for Libronix.RichText (outside library): raised or lowered text.
namespace Libronix.RichText
{
	public enum RichTextFontVariant
	{
		Normal,
		Superscript,
		Subscript,
	}
}
