// Stands in for Libronix.RichText (outside library): the rich-text titles and renderings of a data type's format info.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.DataTypes;

namespace Libronix.RichText
{
	/// <summary>
	/// Rich-text forms of <see cref="DataTypeFormatInfo"/> titles and renderings: each is one
	/// run holding the plain text.
	/// </summary>
	public static class DataTypeFormatInfoRichTextExtensions
	{
		extension(DataTypeFormatInfo info)
		{
			public ReadOnlyCollection<RichTextElement> RichTextTitle => CreateRun(info.Title);

			public ReadOnlyCollection<RichTextElement> RichTextAbbreviatedTitle => CreateRun(info.AbbreviatedTitle);

			public IEnumerable<RichTextElement> RenderRichTextReference(DataTypeReference reference, DataTypeRenderStyle style, object context) =>
				CreateRun(info.RenderReference(reference, style, context));

			public IEnumerable<RichTextElement> RenderRichTextReferences(IEnumerable<DataTypeReference> references, DataTypeRenderStyle style, object context) =>
				CreateRun(info.RenderReferences(references, style, context));
		}

		private static ReadOnlyCollection<RichTextElement> CreateRun(string text) =>
			string.IsNullOrEmpty(text) ? new ReadOnlyCollection<RichTextElement>(new RichTextElement[0]) : new RichTextElement[] { new RichTextRun { Text = text } }.ToList().AsReadOnly();
	}
}
