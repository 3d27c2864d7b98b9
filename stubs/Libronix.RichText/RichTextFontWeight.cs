// Stands in for Libronix.RichText (outside library): the weight of a font.
namespace Libronix.RichText
{
	public enum RichTextFontWeight
	{
		Light,
		Normal,
		SemiBold,
		Bold,
	}
}
