using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.Guides
{
	/// <summary>
	/// Provides utility methods for common tasks relating to guide templates and xml.
	/// </summary>
	public static class TemplateXmlUtility
	{
		/// <summary>
		/// Gets the title attribute from a guide template xml as a string.
		/// </summary>
		/// <param name="xml">Xml string containing a guide template.</param>
		/// <returns>The name attribute of the root element as a string.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="xml"/> is <see langword="null"/>.</exception>
		/// <exception cref="XmlException"><paramref name="xml"/> could not be parsed to xml successfully.</exception>
		public static string GetTitleFromXml(string xml)
		{
			if (xml == null)
				throw new ArgumentNullException("xml");

			using (StringReader sr = new StringReader(xml))
			using (XmlReader reader = XmlReader.Create(sr))
			{
				// If no guide-template element is found, the reader is no longer on an element, so
				// the result is null rather than an exception.
				reader.ReadToFollowing("guide-template");
				// This returns null when the element has no title attribute.
				return reader.GetAttribute("title");
			}
		}

		/// <summary>
		/// Generates a new xml based on <paramref name="oldXml"/> but with the title
		/// property of the root element replaced.
		/// </summary>
		/// <param name="oldXml">Old xml string containing a guide template.</param>
		/// <param name="title">New title that will replace the old title on the root element.</param>
		/// <returns>a new xml string containing the old guide template but with the new name.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="oldXml"/> is <see langword="null"/>.</exception>
		/// <exception cref="XmlException"><paramref name="oldXml"/> could not be parsed to xml successfully.</exception>
		public static string GenerateXmlWithNewTitle(string oldXml, string title)
		{
			if (oldXml == null)
				throw new ArgumentNullException("oldXml");

			// This method parses with XElement and requires the root to be guide-template, while
			// GetTitleFromXml accepts that element anywhere in the document.
			var element = XElement.Parse(oldXml);

			if(element.Name != "guide-template")
				throw new ArgumentException("top level xml element must be 'guide-template' but was '{0}'".FormatInvariant(element.Name), "oldXml");

			// A null title removes the attribute instead of writing an empty one.
			element.SetAttributeValue("title", title);

			// The output is unformatted, so whitespace in the original is not reformatted when the
			// XML is written back.
			return element.ToString(SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// Generates a new xml based on <paramref name="oldXml"/> but with the id
		/// property of the root element replaced.
		/// </summary>
		/// <param name="oldXml">Old xml string containing a guide template.</param>
		/// <param name="id">New id that will replace the old id on the root element.</param>
		/// <returns>a new xml string containing the old guide template but with the new id.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="oldXml"/> is <see langword="null"/>.</exception>
		/// <exception cref="XmlException"><paramref name="oldXml"/> could not be parsed to xml successfully.</exception>
		public static string GenerateXmlWithNewId(string oldXml, string id)
		{
			if (oldXml == null)
				throw new ArgumentNullException("oldXml");

			var element = XElement.Parse(oldXml);

			if (element.Name != "guide-template")
				throw new ArgumentException("top level xml element must be 'guide-template' but was '{0}'".FormatInvariant(element.Name), "oldXml");

			// The ID is written to the "name" attribute, not to an attribute called "id".
			element.SetAttributeValue("name", id);

			return element.ToString(SaveOptions.DisableFormatting);
		}
	}
}
