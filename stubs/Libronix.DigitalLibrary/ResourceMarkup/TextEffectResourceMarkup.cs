// Stands in for Libronix.DigitalLibrary.TextEffectResourceMarkup (outside library): a highlight, glow, shadow or outline.
using System.Xml.Linq;
using Libronix.Utility;

namespace Libronix.DigitalLibrary
{
	public sealed class TextEffectResourceMarkup : ResourceMarkup
	{
		internal TextEffectResourceMarkup(XElement element)
		{
			TextEffect = ReadEnum<TextEffect>(element, "text-effect") ?? TextEffect.Highlight;
			Color = ReadColor(element, "color");
			CornerRadius = ReadDouble(element, "corner-radius") ?? 0;
		}

		public TextEffect TextEffect { get; }

		public Color32? Color { get; }

		public double CornerRadius { get; }
	}
}
