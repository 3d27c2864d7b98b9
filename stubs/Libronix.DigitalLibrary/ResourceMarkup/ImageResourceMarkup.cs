// Stands in for Libronix.DigitalLibrary.ImageResourceMarkup (outside library): an image drawn at marked text.
using System;
using System.Xml.Linq;
using Libronix.Utility;

namespace Libronix.DigitalLibrary
{
	public sealed class ImageResourceMarkup : ResourceMarkup
	{
		internal ImageResourceMarkup(XElement element)
		{
			UriSource = ReadUri(element, "image-uri");
			Position = ReadEnum<ImageResourceMarkupPosition>(element, "image-position") ?? ImageResourceMarkupPosition.Center;
			Offset = ReadEnum<ImageResourceMarkupOffset>(element, "image-offset") ?? ImageResourceMarkupOffset.None;
			Color = ReadColor(element, "image-color");
		}

		public Uri UriSource { get; }

		public ImageResourceMarkupPosition Position { get; }

		public ImageResourceMarkupOffset Offset { get; }

		public Color32? Color { get; }
	}
}
