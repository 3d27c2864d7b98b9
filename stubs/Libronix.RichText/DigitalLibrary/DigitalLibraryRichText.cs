// Stands in for Libronix.DigitalLibrary.RichText (outside library): the digital library's rich-text serializer and
// containers.
using System.Collections.ObjectModel;
using Libronix.RichText;

namespace Libronix.DigitalLibrary.RichText
{
	public static class DigitalLibraryRichText
	{
		/// <summary>
		/// The serializer that knows the digital library's element types.
		/// </summary>
		public static RichTextSerializer Serializer { get; } = RichTextSerializer.Default.Clone();

		/// <summary>
		/// Reads rich-text XML into a container.
		/// </summary>
		public static RichTextContainer CreateContainer(string xml) => new RichTextContainer(Serializer.ReadRichTextFromXml(xml));
	}
}
