// Stands in for Libronix.RichText (outside library): how letters of a font are capitalised.
namespace Libronix.RichText
{
	public enum RichTextFontCapitals
	{
		Normal,
		AllSmallCaps,
		SmallCaps,
		AllCaps,
	}
}
