// Stands in for Libronix.DataTypes (outside library): a data type's titles, parsing and rendering in one culture.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Globalization;
using Libronix.RichText;

namespace Libronix.DataTypes
{
	/// <summary>
	/// Culture-specific titles, parsing and rendering of one data type's references.
	/// </summary>
	public abstract class DataTypeFormatInfo
	{
		protected DataTypeFormatInfo(DataType dataType, Culture culture)
		{
			DataType = dataType;
			Culture = culture;
		}

		public DataType DataType { get; }

		public Culture Culture { get; }

		public abstract string Title { get; }

		public virtual string AbbreviatedTitle => Title;

		public virtual string PrimaryAlias => DataType.UriAlias;

		/// <summary>
		/// The title as rich text: one run.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> RichTextTitle => CreateRun(Title);

		public ReadOnlyCollection<RichTextElement> RichTextAbbreviatedTitle => CreateRun(AbbreviatedTitle);

		/// <summary>
		/// Written between references when a list is rendered as one string.
		/// </summary>
		public virtual string MultiRenderDelimiter => "; ";

		/// <summary>
		/// Parses text that holds exactly one reference; null when it holds none.
		/// </summary>
		public virtual DataTypeReference? ParseReference(string text) => null;

		/// <summary>
		/// Parses a ";"- or ","-separated list of references; parts that hold no reference are skipped.
		/// </summary>
		public virtual IEnumerable<ParsedReference> ParseReferences(string text) => Enumerable.Empty<ParsedReference>();

		/// <summary>
		/// Finds references written out in running text.
		/// </summary>
		public virtual IEnumerable<ParsedReference> DetectReferences(string text) => Enumerable.Empty<ParsedReference>();

		public abstract string RenderReference(DataTypeReference reference, DataTypeRenderStyle style, object? context);

		/// <summary>
		/// Renders a list as one string, each reference after the first in the context of the one
		/// before it.
		/// </summary>
		public virtual string RenderReferences(IEnumerable<DataTypeReference> references, DataTypeRenderStyle style, object? context)
		{
			var list = references.ToList();
			return string.Join(MultiRenderDelimiter, list.Select((x, i) => RenderReference(x, style, i == 0 ? context : list[i - 1])));
		}

		/// <summary>
		/// The rendering as rich text: one run.
		/// </summary>
		public IEnumerable<RichTextElement> RenderRichTextReference(DataTypeReference reference, DataTypeRenderStyle style, object? context) =>
			CreateRun(RenderReference(reference, style, context));

		public IEnumerable<RichTextElement> RenderRichTextReferences(IEnumerable<DataTypeReference> references, DataTypeRenderStyle style, object? context) =>
			CreateRun(RenderReferences(references, style, context));

		/// <summary>
		/// Finds references in running text, following lists after each one found.
		/// </summary>
		protected internal virtual IEnumerable<ParsedReference> ScanReferences(string text) => DetectReferences(text);

		private static ReadOnlyCollection<RichTextElement> CreateRun(string text) =>
			new List<RichTextElement>(string.IsNullOrEmpty(text) ? new RichTextElement[0] : new[] { new RichTextRun { Text = text } }).AsReadOnly();
	}
}
