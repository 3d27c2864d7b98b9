// Stands in for the native engine libXamarinApiNative (outside library): a book read from a plain book file.
//
// The plain book-file format (UTF-8 text, one entry a line; blank lines and lines starting with '#' are ignored
// outside baggage):
//   book <resource id>                         first entry: the book's resource id
//   version <version>                          the book's version, an ISO 8601 time such as 2026-01-01T00:00:00Z
//   article <article id>                       starts an article (articles are numbered 0, 1, ... in file order)
//   block <rich text>                          one block (paragraph) of the current article: the content of a
//                                              <Paragraph> in the rich-text XML of stubs/Libronix.RichText, e.g.
//                                              block <Run>In the beginning</Run>
//   reference <data type> <article id> <offset> <length> <saved reference>
//   headword <language> <article id> <offset> <length> <headword>
//                                              a milestone: the text [offset, offset + length) of the article carries
//                                              a reference of the data type (e.g. a Bible verse) or a headword
//   baggage <name>                             a named baggage stream; its content is the following lines that start
//                                              with '|', without the '|', joined with "\n" (UTF-8)
//
// Text offsets count the characters of the runs; an article's text is its blocks' text one after the other, and an
// absolute (indexed) offset counts through the articles in order. Words are runs of letters and digits (with inner
// apostrophes) within a block.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Libronix.DigitalLibrary.RichText;
using Libronix.RichText;

namespace NativeEngine
{
	/// <summary>
	/// A book file read into memory.
	/// </summary>
	public sealed class BookFile
	{
		public string ResourceId { get; private set; }

		public string Version { get; private set; }

		public IReadOnlyList<BookArticle> Articles => m_articles;

		public IReadOnlyList<BookMilestone> Milestones => m_milestones;

		public IReadOnlyDictionary<string, byte[]> Baggage => m_baggage;

		/// <summary>
		/// The number of characters in the book.
		/// </summary>
		public int Length => m_articles.Count == 0 ? 0 : m_articles[m_articles.Count - 1].End;

		/// <summary>
		/// Reads a book file; throws <see cref="FormatException"/> when it is not one.
		/// </summary>
		public static BookFile Read(string path)
		{
			var book = new BookFile();
			var lines = File.ReadAllLines(path, Encoding.UTF8);
			BookArticle article = null;
			for (int index = 0; index < lines.Length; index++)
			{
				string line = lines[index];
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
					continue;

				string keyword = FirstWord(line, out string rest);
				if (book.ResourceId == null && keyword != "book")
					throw Error(path, index, "the first entry must be 'book <resource id>'");

				switch (keyword)
				{
				case "book":
					book.ResourceId = Required(path, index, rest);
					break;
				case "version":
					book.Version = Required(path, index, rest);
					break;
				case "article":
					article = new BookArticle(book.m_articles.Count, Required(path, index, rest), book.Length);
					book.m_articles.Add(article);
					break;
				case "block":
					if (article == null)
						throw Error(path, index, "a block must follow an article");
					article.AddBlock(ReadBlock(path, index, rest));
					break;
				case "reference":
				case "headword":
					book.m_pendingMilestones.Add((keyword, rest, index));
					break;
				case "baggage":
					string name = Required(path, index, rest);
					var content = new List<string>();
					while (index + 1 < lines.Length && lines[index + 1].StartsWith("|", StringComparison.Ordinal))
						content.Add(lines[++index].Substring(1));
					book.m_baggage[name] = Encoding.UTF8.GetBytes(string.Join("\n", content));
					break;
				default:
					throw Error(path, index, "unknown entry '" + keyword + "'");
				}
			}

			if (book.ResourceId == null || book.Version == null)
				throw new FormatException(path + " is not a book file: it needs 'book' and 'version' entries.");
			foreach (var (kind, rest, index) in book.m_pendingMilestones)
				book.m_milestones.Add(book.ReadMilestone(path, index, kind, rest));
			return book;
		}

		public BookArticle FindArticle(string articleId) => m_articles.FirstOrDefault(x => x.Id == articleId);

		public BookArticle GetArticle(int? number) => number >= 0 && number < m_articles.Count ? m_articles[number.Value] : null;

		/// <summary>
		/// The article holding an absolute offset; an offset at an article boundary belongs to the later article, and
		/// the book's end to the last one. Null when the offset is outside the book.
		/// </summary>
		public BookArticle FindArticleAt(int offset)
		{
			if (offset < 0 || offset > Length || m_articles.Count == 0)
				return null;
			return m_articles.FirstOrDefault(x => offset < x.End) ?? m_articles[m_articles.Count - 1];
		}

		/// <summary>
		/// The book's blocks in order, with absolute start and end.
		/// </summary>
		public IEnumerable<(int Start, int End)> GetBlockSpans() => m_articles.SelectMany(article => article.Blocks.Select(block => (article.Start + block.Start, article.Start + block.End)));

		/// <summary>
		/// The book's words in order, with absolute start and end.
		/// </summary>
		public IEnumerable<(int Start, int End)> GetWordSpans() => m_articles.SelectMany(article => article.Blocks.SelectMany(block =>
			s_wordRegex.Matches(block.Text).Cast<Match>().Select(match => (article.Start + block.Start + match.Index, article.Start + block.Start + match.Index + match.Length))));

		/// <summary>
		/// The rich text of the absolute range [start, end): the runs clipped to the range, inside the scoped elements
		/// (paragraphs, footnotes) that hold them.
		/// </summary>
		public List<RichTextElement> ExportRichText(int start, int end)
		{
			var output = new List<RichTextElement>();
			foreach (var article in m_articles.Where(x => x.Start < end && start < x.End))
			{
				foreach (var block in article.Blocks.Where(x => article.Start + x.Start < end && start < article.Start + x.End))
				{
					// Scoped elements are written only once a run inside them is, so the export holds no empty scopes.
					var open = new List<(RichTextElement Element, bool Written)>();
					int offset = article.Start + block.Start;
					foreach (var element in block.Elements)
					{
						if (element is RichTextRun run)
						{
							int runStart = offset;
							offset += run.Text.Length;
							int from = Math.Max(start, runStart), to = Math.Min(end, offset);
							if (from >= to)
								continue;
							for (int index = 0; index < open.Count; index++)
							{
								if (!open[index].Written)
								{
									output.Add(open[index].Element);
									open[index] = (open[index].Element, true);
								}
							}
							output.Add(new RichTextRun { Text = run.Text.Substring(from - runStart, to - from) });
						}
						else if (element is RichTextEndElement)
						{
							if (open[open.Count - 1].Written)
								output.Add(new RichTextEndElement());
							open.RemoveAt(open.Count - 1);
						}
						else if (element.IsScoped)
						{
							open.Add((element, false));
						}
					}
				}
			}
			return output;
		}

		private BookMilestone ReadMilestone(string path, int index, string kind, string rest)
		{
			string name = FirstWord(rest, out rest);
			string articleId = FirstWord(rest, out rest);
			string offsetText = FirstWord(rest, out rest);
			string lengthText = FirstWord(rest, out rest);
			var article = FindArticle(articleId);
			if (article == null || !int.TryParse(offsetText, NumberStyles.None, CultureInfo.InvariantCulture, out int offset) ||
				!int.TryParse(lengthText, NumberStyles.None, CultureInfo.InvariantCulture, out int length) || rest.Length == 0)
			{
				throw Error(path, index, "a milestone is '" + kind + " <name> <article id> <offset> <length> <value>' with a known article");
			}
			if (offset + length > article.Length)
				throw Error(path, index, "the milestone runs past the end of article " + articleId);
			return new BookMilestone(kind, name, article.Start + offset, length, rest);
		}

		private static BookBlock ReadBlock(string path, int index, string content)
		{
			try
			{
				var elements = DigitalLibraryRichText.Serializer.ReadRichTextFromXml("<RichText><Paragraph>" + content + "</Paragraph></RichText>");
				return new BookBlock(elements);
			}
			catch (FormatException ex)
			{
				throw Error(path, index, ex.Message);
			}
		}

		private static string FirstWord(string text, out string rest)
		{
			text = text.TrimStart();
			int space = text.IndexOfAny(new[] { ' ', '\t' });
			rest = space == -1 ? "" : text.Substring(space + 1).Trim();
			return space == -1 ? text.TrimEnd() : text.Substring(0, space);
		}

		private static string Required(string path, int index, string value) => value.Length != 0 ? value : throw Error(path, index, "a value is missing");

		private static FormatException Error(string path, int index, string message) => new FormatException(path + " line " + (index + 1) + ": " + message + ".");

		private static readonly Regex s_wordRegex = new Regex(@"[\p{L}\p{N}]+(?:['’][\p{L}\p{N}]+)*", RegexOptions.CultureInvariant);

		private readonly List<BookArticle> m_articles = new List<BookArticle>();
		private readonly List<BookMilestone> m_milestones = new List<BookMilestone>();
		private readonly List<(string Kind, string Text, int Index)> m_pendingMilestones = new List<(string, string, int)>();
		private readonly Dictionary<string, byte[]> m_baggage = new Dictionary<string, byte[]>(StringComparer.Ordinal);
	}
}
