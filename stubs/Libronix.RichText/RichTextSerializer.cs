// Stands in for Libronix.RichText (outside library): reads and writes rich text as XML.
// The XML form (chosen here): a <RichText> root; each scoped element is an XML element named after its type without
// the "RichText" prefix (<Paragraph>, <Footnote>) holding its content, its own values as attributes (<UriLink Uri="…">); an element that
// opens no scope is an empty XML element (<UriMedia Uri="…"/>); a run is <Run>text</Run>. Whitespace-only text
// between elements is layout and is dropped; other bare text is read as a run.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Libronix.RichText
{
	/// <summary>
	/// Reads and writes rich text as XML, knowing the element types registered with it.
	/// </summary>
	public class RichTextSerializer
	{
		public RichTextSerializer()
		{
			m_factories = new Dictionary<string, Func<RichTextElement>>(StringComparer.Ordinal)
			{
				{ "Paragraph", () => new RichTextParagraph() },
				{ "Footnote", () => new RichTextFootnote() },
				{ "UriLink", () => new RichTextUriLink() },
				{ "UriMedia", () => new RichTextUriMedia() },
			};
		}

		private RichTextSerializer(Dictionary<string, Func<RichTextElement>> factories)
		{
			m_factories = new Dictionary<string, Func<RichTextElement>>(factories, StringComparer.Ordinal);
		}

		/// <summary>
		/// The serializer for the basic element types.
		/// </summary>
		public static RichTextSerializer Default { get; } = new RichTextSerializer();

		/// <summary>
		/// A copy that can be given more element types without changing this one.
		/// </summary>
		public RichTextSerializer Clone() => new RichTextSerializer(m_factories);

		public string WriteRichTextToXml(IEnumerable<RichTextElement> elements)
		{
			var output = new StringWriter();
			using (var writer = XmlWriter.Create(output, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				writer.WriteStartElement(c_rootName);
				int depth = 0;
				foreach (var element in elements)
				{
					switch (element)
					{
					case RichTextRun run:
						writer.WriteElementString("Run", run.Text ?? "");
						break;
					case RichTextEndElement _:
						if (depth == 0)
							throw new InvalidOperationException("Rich text has an end element with no open element.");
						writer.WriteEndElement();
						depth--;
						break;
					default:
						writer.WriteStartElement(GetName(element));
						element.WriteAttributes(writer);
						if (element.IsScoped)
							depth++;
						else
							writer.WriteEndElement();
						break;
					}
				}
				// Scopes left open are closed by the end of the text.
				while (depth-- > 0)
					writer.WriteEndElement();
				writer.WriteEndElement();
			}
			return output.ToString();
		}

		public ReadOnlyCollection<RichTextElement> ReadRichTextFromXml(string xml)
		{
			XElement root;
			try
			{
				root = XElement.Parse(xml, LoadOptions.PreserveWhitespace);
			}
			catch (XmlException ex)
			{
				throw new FormatException("Rich text is not well-formed XML: " + ex.Message, ex);
			}
			if (root.Name.LocalName != c_rootName)
				throw new FormatException("Rich text must have a <" + c_rootName + "> root.");

			var elements = new List<RichTextElement>();
			ReadContent(root, elements);
			return elements.AsReadOnly();
		}

		private void ReadContent(XElement parent, List<RichTextElement> elements)
		{
			foreach (var node in parent.Nodes())
			{
				if (node is XText text)
				{
					if (!string.IsNullOrWhiteSpace(text.Value))
						elements.Add(new RichTextRun { Text = text.Value });
				}
				else if (node is XElement child)
				{
					string name = child.Name.LocalName;
					if (name == "Run")
					{
						elements.Add(new RichTextRun { Text = child.Value });
					}
					else if (m_factories.TryGetValue(name, out var create))
					{
						var element = create();
						element.ReadAttributes(child);
						elements.Add(element);
						if (element.IsScoped)
						{
							ReadContent(child, elements);
							elements.Add(new RichTextEndElement());
						}
					}
					else
					{
						throw new FormatException("Unknown rich text element <" + name + ">.");
					}
				}
			}
		}

		private string GetName(RichTextElement element)
		{
			string name = element.GetType().Name;
			name = name.StartsWith("RichText", StringComparison.Ordinal) ? name.Substring("RichText".Length) : name;
			if (!m_factories.ContainsKey(name))
				throw new InvalidOperationException("Unknown rich text element " + element.GetType().Name + ".");
			return name;
		}

		private const string c_rootName = "RichText";
		private readonly Dictionary<string, Func<RichTextElement>> m_factories;
	}
}
