// Stands in for Libronix.DigitalLibrary.BorderResourceMarkup (outside library): lines drawn around, under or through text.
using System.Xml.Linq;
using Libronix.Utility;

namespace Libronix.DigitalLibrary
{
	public sealed class BorderResourceMarkup : ResourceMarkup
	{
		/// <summary>
		/// A single black normal line of width 1 on all four sides.
		/// </summary>
		public BorderResourceMarkup()
		{
			BorderStyle = BorderStyle.Normal;
			BorderWidth = 1;
			Color = Color32.FromArgb(255, 0, 0, 0);
			LineCount = 1;
			LineOptions = LineOptions.All;
		}

		internal BorderResourceMarkup(XElement element)
			: this()
		{
			BorderStyle = ReadEnum<BorderStyle>(element, "border-style") ?? BorderStyle;
			BorderWidth = ReadDouble(element, "border-width") ?? BorderWidth;
			Color = ReadColor(element, "color") ?? Color;
			CornerRadius = ReadDouble(element, "corner-radius") ?? CornerRadius;
			LineCount = ReadInt32(element, "line-count") ?? LineCount;
			LineOptions = ReadEnum<LineOptions>(element, "line-options") ?? LineOptions;
		}

		public BorderStyle BorderStyle { get; set; }

		public double BorderWidth { get; set; }

		public Color32 Color { get; set; }

		public double CornerRadius { get; set; }

		public int LineCount { get; set; }

		public LineOptions LineOptions { get; set; }
	}
}
