// Stands in for Libronix.DigitalLibrary.ImageResourceMarkupPosition (outside library): where an image goes relative to its text.
namespace Libronix.DigitalLibrary
{
	public enum ImageResourceMarkupPosition
	{
		Center,
		Before,
		After,
		Start,
		End,
		MarginStart,
	}
}
