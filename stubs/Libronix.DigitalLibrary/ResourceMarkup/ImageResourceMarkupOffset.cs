// Stands in for Libronix.DigitalLibrary.ImageResourceMarkupOffset (outside library): how far an image is moved off its place.
namespace Libronix.DigitalLibrary
{
	public enum ImageResourceMarkupOffset
	{
		None,
		Above,
		Below,
	}
}
