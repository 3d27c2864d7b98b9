// Stands in for Libronix.DigitalLibrary.TextInsertPlacement (outside library): where inserted text goes.
namespace Libronix.DigitalLibrary
{
	public enum TextInsertPlacement
	{
		Before,
		After,
	}
}
