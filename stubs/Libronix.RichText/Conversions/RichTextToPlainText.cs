// Stands in for Libronix.RichText.Conversions (outside library): converts rich text to plain text.
using System;
using System.Collections.Generic;
using System.Text;
using Libronix.Utility.Threading;

namespace Libronix.RichText.Conversions
{
	/// <summary>
	/// Converts rich text to plain text: the runs' text, paragraphs separated by a new line (or a space), footnotes
	/// left out or in square brackets.
	/// </summary>
	public static class RichTextToPlainText
	{
		public static string Convert(IEnumerable<RichTextElement> elements, RichTextToPlainTextSettings settings)
		{
			return ConvertCore(elements, settings ?? new RichTextToPlainTextSettings());
		}

		/// <summary>
		/// Converts with the default settings; the conversion is short, so the work state is not polled.
		/// </summary>
		public static string Convert(IEnumerable<RichTextElement> elements, IWorkState state)
		{
			return ConvertCore(elements, new RichTextToPlainTextSettings());
		}

		private static string ConvertCore(IEnumerable<RichTextElement> elements, RichTextToPlainTextSettings settings)
		{
			if (elements == null)
				throw new ArgumentNullException(nameof(elements));

			var text = new StringBuilder();
			var scopes = new Stack<RichTextElement>();
			int hiddenDepth = 0;
			foreach (var element in elements)
			{
				switch (element)
				{
				case RichTextRun run:
					if (hiddenDepth == 0)
						text.Append(run.Text);
					break;
				case RichTextParagraph _:
					// Paragraphs are separated, not terminated, so a single paragraph gives no new line.
					if (hiddenDepth == 0 && text.Length != 0 && text[text.Length - 1] != '\n' && text[text.Length - 1] != ' ')
						text.Append(settings.NewLinesAsSpaces ? ' ' : '\n');
					scopes.Push(element);
					break;
				case RichTextFootnote _:
					if (!settings.EmitFootnotes)
						hiddenDepth++;
					else if (hiddenDepth == 0)
						text.Append(" [");
					scopes.Push(element);
					break;
				case RichTextEndElement _:
					if (scopes.Count == 0)
						break;
					if (scopes.Pop() is RichTextFootnote)
					{
						if (!settings.EmitFootnotes)
							hiddenDepth--;
						else if (hiddenDepth == 0)
							text.Append(']');
					}
					break;
				default:
					if (element.IsScoped)
						scopes.Push(element);
					break;
				}
			}
			return text.ToString();
		}
	}
}
