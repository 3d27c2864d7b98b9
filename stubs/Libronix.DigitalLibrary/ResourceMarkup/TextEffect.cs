// Stands in for Libronix.DigitalLibrary.TextEffect (outside library): the kinds of text effect.
namespace Libronix.DigitalLibrary
{
	public enum TextEffect
	{
		Highlight,
		HighlightNatural,
		Glow,
		Shadow,
		Outline,
	}
}
