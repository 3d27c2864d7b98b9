// Stands in for Libronix.DataTypes (outside library): parsing and rendering of Bible references, English only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Libronix.Globalization;

namespace Libronix.DataTypes.Bible
{
	/// <summary>
	/// Titles, parsing and rendering of a Bible data type's references. Book names are English
	/// in every culture. Parsing takes full names, common abbreviations and any prefix of a
	/// book's name that fits one book only ("Gen 1:1-3", "1 Cor 13", "Jude 5", "John 3:16-4:2").
	/// </summary>
	internal sealed class BibleFormatInfo : DataTypeFormatInfo
	{
		public BibleFormatInfo(BibleDataType dataType, Culture culture)
			: base(dataType, culture)
		{
			m_dataType = dataType;
		}

		public override string Title => m_dataType.Title;

		public override string AbbreviatedTitle => m_dataType.AbbreviatedTitle;

		public override DataTypeReference? ParseReference(string text)
		{
			if (text is null)
				return null;
			int index = SkipSpaces(text, 0);
			var reference = TryParseAt(text, index, requireChapter: false, out int length);
			if (reference is null)
				return null;
			index += length;

			// A range across books: "Genesis 50 - Exodus 2".
			var dash = s_dash.Match(text, index);
			if (dash.Success)
			{
				var end = TryParseAt(text, dash.Index + dash.Length, requireChapter: false, out length);
				var range = end is null ? null : m_dataType.CreateRange(reference.StartPoint, end.EndPoint);
				if (range is null)
					return null;
				reference = range;
				index = dash.Index + dash.Length + length;
			}

			return SkipSpaces(text, index) == text.Length ? reference : null;
		}

		public override IEnumerable<ParsedReference> ParseReferences(string text)
		{
			var results = new List<ParsedReference>();
			BibleReference? previous = null;
			char delimiter = ';';
			int start = 0;
			while (start <= text.Length)
			{
				int end = text.IndexOfAny(s_listDelimiters, start);
				if (end == -1)
					end = text.Length;
				string part = text.Substring(start, end - start);
				string trimmed = part.Trim();
				if (trimmed.Length != 0)
				{
					var reference = ParseReference(trimmed) as BibleReference;
					if (reference is null && previous is not null)
						reference = TryParseContinuationAt(trimmed, 0, previous, delimiter, out int length) is { } continuation && length == trimmed.Length ? continuation : null;
					if (reference is not null)
					{
						results.Add(new ParsedReference(reference, start + part.IndexOf(trimmed, StringComparison.Ordinal), trimmed.Length));
						previous = reference;
					}
				}
				if (end < text.Length)
					delimiter = text[end];
				start = end + 1;
			}
			return results;
		}

		public override IEnumerable<ParsedReference> DetectReferences(string text) => FindReferences(text, followLists: false);

		protected internal override IEnumerable<ParsedReference> ScanReferences(string text) => FindReferences(text, followLists: true);

		public override string RenderReference(DataTypeReference reference, DataTypeRenderStyle style, object? context)
		{
			if (!(reference is BibleReference bible))
				throw new ArgumentException("Not a Bible reference.", nameof(reference));

			var start = bible.StartPoint;
			var end = bible.EndPoint;
			bool omitBook = context is BibleReference contextReference && contextReference.EndPoint.Book == start.Book && start.Chapter != 0;
			string text = RenderPoint(start, style, omitBook);
			if (bible.IsRange)
			{
				string endText;
				if (end.Book != start.Book)
				{
					endText = RenderPoint(end, style, omitBook: false);
				}
				else if (start.Verse != 0)
				{
					// A verse-level start gives a verse-level end: "John 3:16-4:54", not "John 3:16-4".
					int endVerse = end.Verse != 0 ? end.Verse : bible.Book.GetVerseCount(end.Chapter);
					endText = (end.Chapter == start.Chapter ? "" : Number(end.Chapter) + ":") + Number(endVerse);
				}
				else
				{
					endText = Number(end.Chapter) + (end.Verse == 0 ? "" : ":" + Number(end.Verse));
				}
				text += "\u2013" + endText;
			}

			// The version is named in Display style, and whenever the context is another data type.
			var contextDataType = context as DataType ?? (context as DataTypeReference)?.DataType;
			if (!m_dataType.IsGeneric && contextDataType != m_dataType && (style == DataTypeRenderStyle.Display || contextDataType is not null))
				text += " (" + m_dataType.AbbreviatedTitle + ")";
			return text;
		}

		private static string RenderPoint(BibleReferencePoint point, DataTypeRenderStyle style, bool omitBook)
		{
			var book = BibleBook.Get(point.Book)!;
			string name = style == DataTypeRenderStyle.Short ? book.ShortName : style == DataTypeRenderStyle.Medium ? book.MediumName :
				point.Chapter != 0 && book.CanonicalNumber == 19 ? "Psalm" : book.Name;
			string numbers = point.Chapter == 0 ? "" : Number(point.Chapter) + (point.Verse == 0 ? "" : ":" + Number(point.Verse));
			if (omitBook)
				return numbers;
			return numbers.Length == 0 ? name : name + " " + numbers;
		}

		private static string Number(int value) => value.ToString(CultureInfo.InvariantCulture);

		/// <summary>
		/// Finds references that start with a capitalized book name and a chapter, optionally
		/// followed by ";" or "," lists ("John 3:16, 18; 4:1").
		/// </summary>
		private List<ParsedReference> FindReferences(string text, bool followLists)
		{
			var results = new List<ParsedReference>();
			int index = 0;
			while (index < text.Length)
			{
				if (!char.IsLetterOrDigit(text[index]) || (index > 0 && char.IsLetterOrDigit(text[index - 1])))
				{
					index++;
					continue;
				}

				var reference = TryParseAt(text, index, requireChapter: true, out int length);
				if (reference is null)
				{
					index++;
					continue;
				}

				results.Add(new ParsedReference(reference, index, length));
				index += length;
				while (followLists)
				{
					var delimiter = s_listDelimiter.Match(text, index);
					if (!delimiter.Success)
						break;
					int next = delimiter.Index + delimiter.Length;
					// A book name after the delimiter starts a new reference.
					if (TryParseAt(text, next, requireChapter: true, out _) is not null)
						break;
					var continuation = TryParseContinuationAt(text, next, reference, delimiter.Groups["d"].Value[0], out length);
					if (continuation is null)
						break;
					results.Add(new ParsedReference(continuation, next, length));
					reference = continuation;
					index = next + length;
				}
			}
			return results;
		}

		/// <summary>
		/// Parses a book name and optional chapter and verses at an index.
		/// </summary>
		private BibleReference? TryParseAt(string text, int index, bool requireChapter, out int length)
		{
			length = 0;
			var match = s_reference.Match(text, index);
			if (!match.Success)
				return null;
			var nameGroup = match.Groups["name"];
			if (requireChapter && (!match.Groups["c1"].Success || !char.IsUpper(nameGroup.Value[0])))
				return null;
			var book = FindBook(match.Groups["num"].Value, nameGroup.Value);
			if (book is null)
				return null;
			var reference = match.Groups["c1"].Success ? FromSpec(book, match) : BibleReference.CreateBook(m_dataType, book.CanonicalNumber);
			length = match.Length;
			return reference;
		}

		/// <summary>
		/// Parses chapter and verses without a book, continuing <paramref name="previous"/>. After
		/// "," a bare number following a verse is a verse of the same chapter; otherwise it is a chapter.
		/// </summary>
		private BibleReference? TryParseContinuationAt(string text, int index, BibleReference previous, char delimiter, out int length)
		{
			length = 0;
			var match = s_continuation.Match(text, index);
			if (!match.Success)
				return null;
			var book = BibleBook.Get(previous.EndPoint.Book)!;
			BibleReference? reference;
			if (match.Groups["v1"].Success)
				reference = FromSpec(book, match);
			else if (delimiter == ',' && previous.EndPoint.Verse != 0)
				reference = FromNumbers(book, previous.EndPoint.Chapter, Parse(match.Groups["c1"]), match.Groups["c2"].Success ? Parse(match.Groups["c2"]) : (int?) null, match.Groups["v2"].Success ? Parse(match.Groups["v2"]) : (int?) null);
			else
				reference = FromSpec(book, match);
			length = match.Length;
			return reference;
		}

		private BibleReference? FromSpec(BibleBook book, Match match)
		{
			int c1 = Parse(match.Groups["c1"]);
			int? v1 = match.Groups["v1"].Success ? Parse(match.Groups["v1"]) : null;
			int? c2 = match.Groups["c2"].Success ? Parse(match.Groups["c2"]) : null;
			int? v2 = match.Groups["v2"].Success ? Parse(match.Groups["v2"]) : null;
			if (v1 is null && book.ChapterCount != 1)
			{
				// Chapters: "John 3", "John 3-4", "John 3-4:5".
				var start = BibleReferencePoint.TryCreate(m_dataType, book.CanonicalNumber, c1, 0);
				var end = c2 is null ? start : BibleReferencePoint.TryCreate(m_dataType, book.CanonicalNumber, c2.Value, v2 ?? 0);
				return start is null || end is null ? null : m_dataType.CreateRange(start, end);
			}

			// A book of one chapter takes a lone number as a verse: "Jude 5".
			return v1 is null ? FromNumbers(book, 1, c1, c2, v2) : FromNumbers(book, c1, v1.Value, c2, v2);
		}

		/// <summary>
		/// A verse, or a range from it to a verse of the same chapter (<paramref name="endChapterOrVerse"/>
		/// alone) or of another chapter (with <paramref name="endVerse"/>).
		/// </summary>
		private BibleReference? FromNumbers(BibleBook book, int chapter, int verse, int? endChapterOrVerse, int? endVerse)
		{
			var start = BibleReferencePoint.TryCreate(m_dataType, book.CanonicalNumber, chapter, verse);
			var end = endChapterOrVerse is null ? start :
				endVerse is null ? BibleReferencePoint.TryCreate(m_dataType, book.CanonicalNumber, chapter, endChapterOrVerse.Value) :
				BibleReferencePoint.TryCreate(m_dataType, book.CanonicalNumber, endChapterOrVerse.Value, endVerse.Value);
			return start is null || end is null ? null : m_dataType.CreateRange(start, end);
		}

		private static int Parse(Group group) => int.TryParse(group.Value, NumberStyles.None, CultureInfo.InvariantCulture, out int value) ? value : -1;

		private static int SkipSpaces(string text, int index)
		{
			while (index < text.Length && char.IsWhiteSpace(text[index]))
				index++;
			return index;
		}

		/// <summary>
		/// The book with a name, abbreviation or unique name prefix; the number may be written
		/// 1, 1st, I or First.
		/// </summary>
		private static BibleBook? FindBook(string number, string name)
		{
			string prefix = number.Length == 0 ? "" : s_ordinals[number.ToLowerInvariant()];
			return s_booksByName.TryGetValue(prefix + Normalize(name), out var book) ? book : null;
		}

		private static string Normalize(string name) => new string(name.Where(char.IsLetterOrDigit).Select(char.ToLowerInvariant).ToArray());

		private static Dictionary<string, BibleBook> CreateBooksByName()
		{
			var booksByName = new Dictionary<string, BibleBook>(StringComparer.Ordinal);
			var prefixes = new Dictionary<string, BibleBook?>(StringComparer.Ordinal);
			foreach (var book in BibleBook.All)
			{
				foreach (var name in new[] { book.Name, book.MediumName, book.ShortName }.Concat(book.OtherNames))
					booksByName[Normalize(name)] = book;

				string full = Normalize(book.Name);
				int minimum = char.IsDigit(full[0]) ? 3 : 2;
				for (int count = minimum; count < full.Length; count++)
				{
					string prefix = full.Substring(0, count);
					prefixes[prefix] = prefixes.ContainsKey(prefix) ? null : book;
				}
			}
			foreach (var pair in prefixes.Where(x => x.Value is not null && !booksByName.ContainsKey(x.Key)))
				booksByName.Add(pair.Key, pair.Value!);
			return booksByName;
		}

		private const string c_spec = @"(?<c1>\d{1,3})(?:\s*[:.]\s*(?<v1>\d{1,3}))?(?:\s*[-\u2013\u2014]\s*(?<c2>\d{1,3})(?:\s*[:.]\s*(?<v2>\d{1,3}))?)?";

		private static readonly Regex s_reference = new Regex(@"\G(?:(?<num>1st|2nd|3rd|[1-3])\s*|(?<num>iii|ii|i|first|second|third)\s+)?(?<name>[a-z]+(?:\s+of\s+[a-z]+)?)\.?(?:\s*" + c_spec + @"(?![\d:]))?",
			RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		private static readonly Regex s_continuation = new Regex(@"\G" + c_spec + @"(?![\d:])", RegexOptions.CultureInvariant);
		private static readonly Regex s_dash = new Regex(@"\G\s*[-\u2013\u2014]\s*", RegexOptions.CultureInvariant);
		private static readonly Regex s_listDelimiter = new Regex(@"\G\s*(?<d>[;,])\s*", RegexOptions.CultureInvariant);
		private static readonly char[] s_listDelimiters = { ';', ',' };
		private static readonly Dictionary<string, string> s_ordinals = new Dictionary<string, string>(StringComparer.Ordinal)
		{
			["1"] = "1", ["2"] = "2", ["3"] = "3", ["1st"] = "1", ["2nd"] = "2", ["3rd"] = "3",
			["i"] = "1", ["ii"] = "2", ["iii"] = "3", ["first"] = "1", ["second"] = "2", ["third"] = "3",
		};
		private static readonly Dictionary<string, BibleBook> s_booksByName = CreateBooksByName();

		private readonly BibleDataType m_dataType;
	}
}
