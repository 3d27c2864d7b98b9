// Stands in for Libronix.DigitalLibrary.BorderStyle (outside library): how a border line is drawn.
namespace Libronix.DigitalLibrary
{
	public enum BorderStyle
	{
		Normal,
		WavySmooth,
		Informal,
	}
}
