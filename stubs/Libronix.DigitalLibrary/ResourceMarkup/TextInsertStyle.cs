// Stands in for Libronix.DigitalLibrary.TextInsertStyle (outside library): how inserted text is set off from the text.
namespace Libronix.DigitalLibrary
{
	public enum TextInsertStyle
	{
		Normal,
		Superscript,
		Subscript,
	}
}
