// Stands in for Libronix.DigitalLibrary.TextInsertResourceMarkup (outside library): text shown before or after marked
// text; its content is <Run Text="…"/> elements.
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Libronix.RichText;

namespace Libronix.DigitalLibrary
{
	public sealed class TextInsertResourceMarkup : ResourceMarkup
	{
		internal TextInsertResourceMarkup(XElement element)
		{
			Placement = ReadEnum<TextInsertPlacement>(element, "text-insert-placement") ?? TextInsertPlacement.Before;
			Style = ReadEnum<TextInsertStyle>(element, "text-insert-style") ?? TextInsertStyle.Normal;
			RichText = element.Elements().Select(ReadRun).ToList().AsReadOnly();
		}

		public TextInsertPlacement Placement { get; }

		public TextInsertStyle Style { get; }

		public ReadOnlyCollection<RichTextElement> RichText { get; }

		private static RichTextElement ReadRun(XElement run)
		{
			if (run.Name.LocalName != "Run")
				throw new XmlException("Unsupported inserted text element: " + run.Name.LocalName);
			return new RichTextRun { Text = ReadString(run, "Text") ?? "" };
		}
	}
}
