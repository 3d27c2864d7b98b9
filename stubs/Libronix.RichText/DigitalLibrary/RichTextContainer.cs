// Stands in for Libronix.DigitalLibrary.RichText (outside library): rich text read from XML.
using System.Collections.ObjectModel;
using Libronix.RichText;

namespace Libronix.DigitalLibrary.RichText
{
	public sealed class RichTextContainer
	{
		public RichTextContainer(ReadOnlyCollection<RichTextElement> elements)
		{
			Elements = elements;
		}

		public ReadOnlyCollection<RichTextElement> Elements { get; }
	}
}
