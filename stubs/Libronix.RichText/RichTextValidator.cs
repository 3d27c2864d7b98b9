// Stands in for Libronix.RichText (outside library): checks that a rich-text list is well formed.
using System;
using System.Collections.Generic;

namespace Libronix.RichText
{
	/// <summary>
	/// Checks rich text: every run has text, every end element closes an open scope, and every scope is closed.
	/// </summary>
	public static class RichTextValidator
	{
		/// <summary>
		/// Throws <see cref="FormatException"/> when the rich text is not well formed.
		/// </summary>
		public static void Validate(IEnumerable<RichTextElement> elements)
		{
			if (elements == null)
				throw new ArgumentNullException(nameof(elements));

			int depth = 0;
			foreach (var element in elements)
			{
				if (element == null)
					throw new FormatException("Rich text contains a null element.");
				if (element is RichTextRun run && run.Text == null)
					throw new FormatException("Rich text contains a run with no text.");
				if (element.IsScoped)
					depth++;
				else if (element is RichTextEndElement && --depth < 0)
					throw new FormatException("Rich text has an end element with no open element.");
			}
			if (depth != 0)
				throw new FormatException("Rich text leaves " + depth + " element(s) open.");
		}
	}
}
