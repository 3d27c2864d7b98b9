// Stands in for Libronix.DigitalLibrary.LineOptions (outside library): which lines a border draws.
using System;

namespace Libronix.DigitalLibrary
{
	[Flags]
	public enum LineOptions
	{
		None = 0,
		TopBorder = 1,
		RightBorder = 2,
		BottomBorder = 4,
		LeftBorder = 8,
		All = TopBorder | RightBorder | BottomBorder | LeftBorder,
		Underline = 16,
		Strike = 32,
		MarginStart = 64,
		MarginEnd = 128,
		TightUnderline = 256,
	}
}
