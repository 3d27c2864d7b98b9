// Stands in for Libronix.RichText (outside library): helpers for building rich-text element lists.
using System;
using System.Collections.Generic;

namespace Libronix.RichText
{
	public static class RichTextUtility
	{
		/// <summary>
		/// Adds a scoped element to the list; disposing the result adds the <see cref="RichTextEndElement"/> that closes it.
		/// </summary>
		public static IDisposable AddScopedElement(List<RichTextElement> elements, RichTextElement element)
		{
			if (!element.IsScoped)
				throw new ArgumentException("The element does not open a scope.", nameof(element));
			elements.Add(element);
			return new EndScope(elements);
		}

		private sealed class EndScope : IDisposable
		{
			public EndScope(List<RichTextElement> elements) => m_elements = elements;

			public void Dispose()
			{
				m_elements?.Add(new RichTextEndElement());
				m_elements = null;
			}

			private List<RichTextElement> m_elements;
		}
	}
}
