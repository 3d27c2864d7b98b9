// Stands in for the native engine libXamarinApiNative (outside library): an article of a book file, its blocks and
// its text (format in BookFile.cs).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Libronix.RichText;

namespace NativeEngine
{
	public sealed class BookArticle
	{
		internal BookArticle(int number, string id, int start)
		{
			Number = number;
			Id = id;
			Start = start;
		}

		public int Number { get; }

		public string Id { get; }

		/// <summary>
		/// The absolute offset of the article's first character.
		/// </summary>
		public int Start { get; }

		public int Length => m_text.Length;

		public int End => Start + Length;

		public string Text => m_text.ToString();

		public IReadOnlyList<BookBlock> Blocks => m_blocks;

		internal void AddBlock(BookBlock block)
		{
			block.Start = m_text.Length;
			m_text.Append(block.Text);
			m_blocks.Add(block);
		}

		private readonly StringBuilder m_text = new StringBuilder();
		private readonly List<BookBlock> m_blocks = new List<BookBlock>();
	}

	/// <summary>
	/// A block (paragraph) of an article: its rich text and where its text lies in the article.
	/// </summary>
	public sealed class BookBlock
	{
		internal BookBlock(IReadOnlyList<RichTextElement> elements)
		{
			Elements = elements;
			Text = string.Concat(elements.OfType<RichTextRun>().Select(x => x.Text));
		}

		public IReadOnlyList<RichTextElement> Elements { get; }

		public string Text { get; }

		/// <summary>
		/// The offset of the block's first character in its article.
		/// </summary>
		public int Start { get; internal set; }

		public int End => Start + Text.Length;
	}

	/// <summary>
	/// A milestone of a book: a reference or headword of an absolute text range.
	/// </summary>
	public sealed class BookMilestone
	{
		internal BookMilestone(string kind, string name, int offset, int length, string value)
		{
			Kind = kind;
			Name = name;
			Offset = offset;
			Length = length;
			Value = value;
		}

		/// <summary>
		/// "reference" or "headword".
		/// </summary>
		public string Kind { get; }

		/// <summary>
		/// The data type of a reference, or the language of a headword.
		/// </summary>
		public string Name { get; }

		public int Offset { get; }

		public int Length { get; }

		public string Value { get; }
	}
}
