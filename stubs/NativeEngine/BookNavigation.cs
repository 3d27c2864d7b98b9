// Stands in for the native engine libXamarinApiNative (outside library): moving about a book file: expanding and
// moving ranges by character, word and block, bare positions, and durable position contexts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torbevex.XamarinApiNative.v1;

namespace NativeEngine
{
	internal static class BookNavigation
	{
		/// <summary>
		/// The number of characters a durable position context keeps on each side of the position.
		/// </summary>
		public const int ContextRadius = 20;

		/// <summary>
		/// A bare position: "*CONTENTS*" (the start of the first article), "&lt;article id&gt;" (the start of that
		/// article) or "&lt;article id&gt;#&lt;offset&gt;".
		/// </summary>
		public static ExtractArticleAndOffsetResponseDto ExtractArticleAndOffset(BookFile book, string position)
		{
			var response = new ExtractArticleAndOffsetResponseDto();
			if (string.IsNullOrEmpty(position))
				return response;
			if (position == "*CONTENTS*")
				return book.Articles.Count == 0 ? response : new ExtractArticleAndOffsetResponseDto { Article = 0, Offset = 0 };

			int hash = position.LastIndexOf('#');
			var article = book.FindArticle(hash == -1 ? position : position.Substring(0, hash));
			int offset = 0;
			if (article == null || (hash != -1 && !int.TryParse(position.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out offset)) || offset > article.Length)
				return response;
			return new ExtractArticleAndOffsetResponseDto { Article = article.Number, Offset = offset };
		}

		public static TryExpandToUnitResponseDto TryExpandToUnit(BookFile book, TryExpandToUnitRequestDto request)
		{
			if (!TryGetRange(book, request.AbsoluteOffset, request.Length, out int start, out int end))
				return new TryExpandToUnitResponseDto();

			string unit = request.Unit?.ToString();
			if (unit == "character")
			{
				if (start == end && end < book.Length)
					end++;
			}
			else
			{
				var spans = GetSpans(book, unit);
				if (spans == null)
					return new TryExpandToUnitResponseDto();
				var first = spans.Where(x => x.Start <= start && start < x.End).Cast<(int Start, int End)?>().FirstOrDefault();
				var last = spans.Where(x => x.Start <= Math.Max(start, end - 1) && Math.Max(start, end - 1) < x.End).Cast<(int Start, int End)?>().FirstOrDefault();
				if (unit == "block")
				{
					// A range in no block (at the end of the book) takes the block before it.
					first = first ?? spans.Where(x => x.Start <= start).Cast<(int Start, int End)?>().LastOrDefault();
					last = last ?? first;
				}
				if (first != null)
					start = Math.Min(start, first.Value.Start);
				if (last != null)
					end = Math.Max(end, last.Value.End);
			}

			var article = book.FindArticleAt(start);
			return new TryExpandToUnitResponseDto { Article = article.Number, ArticleOffset = start - article.Start, Length = end - start };
		}

		/// <summary>
		/// The unit the given number of units from the one where the range starts; a move past either end of the book
		/// stops at the first or last unit.
		/// </summary>
		public static TryMoveToUnitResponseDto TryMoveToUnit(BookFile book, TryMoveToUnitRequestDto request)
		{
			if (!TryGetRange(book, request.AbsoluteOffset, request.Length, out int start, out _) || book.Length == 0)
				return new TryMoveToUnitResponseDto();

			string unit = request.Unit?.ToString();
			int unitsToMove = request.UnitsToMove ?? 0;
			(int Start, int End) target;
			if (unit == "character")
			{
				int offset = (int) Math.Min(Math.Max((long) start + unitsToMove, 0L), book.Length - 1L);
				target = (offset, offset + 1);
			}
			else
			{
				var spans = GetSpans(book, unit);
				if (spans == null || spans.Count == 0)
					return new TryMoveToUnitResponseDto();
				int index = Math.Max(0, spans.FindLastIndex(x => x.Start <= start));
				target = spans[(int) Math.Min(Math.Max((long) index + unitsToMove, 0), spans.Count - 1)];
			}

			var article = book.FindArticleAt(target.Start);
			return new TryMoveToUnitResponseDto { Article = article.Number, ArticleOffset = target.Start - article.Start, Length = target.End - target.Start };
		}

		public static DurablePositionContextDataDto GetDurablePositionContext(BookFile book, int? articleNumber, int? offset)
		{
			var article = book.GetArticle(articleNumber);
			if (article == null || offset == null || offset < 0 || offset > article.Length)
				return null;

			int contextStart = Math.Max(0, offset.Value - ContextRadius);
			int contextEnd = Math.Min(article.Length, offset.Value + ContextRadius);
			return new DurablePositionContextDataDto
			{
				PositionContext = article.Text.Substring(contextStart, contextEnd - contextStart),
				OffsetInContext = offset.Value - contextStart,
				ArticleLength = article.Length,
			};
		}

		/// <summary>
		/// Finds a durable position context in the article (from the start article and offset on, when given) and
		/// returns the absolute offset of the position in it, nearest to the old offset where the context occurs
		/// more than once; -1, or the end of the article when asked, when it is not found.
		/// </summary>
		public static int GetOffsetFromDurablePositionContext(BookFile book, GetOffsetFromDurablePositionContextRequestDto request)
		{
			var article = book.GetArticle(request.Article);
			if (article == null)
				return -1;

			string context = request.Context?.PositionContext;
			int offsetInContext = request.Context?.OffsetInContext ?? 0;
			int oldOffset = request.Offset ?? 0;
			int searchFrom = request.StartArticle == article.Number && request.StartOffset > 0 ? request.StartOffset.Value : 0;
			string text = article.Text;
			int? best = null;
			for (int found = string.IsNullOrEmpty(context) ? -1 : text.IndexOf(context, StringComparison.Ordinal); found != -1; found = text.IndexOf(context, found + 1, StringComparison.Ordinal))
			{
				int candidate = found + offsetInContext;
				if (candidate >= searchFrom && (best == null || Math.Abs(candidate - oldOffset) < Math.Abs(best.Value - oldOffset)))
					best = candidate;
			}

			if (best != null)
				return article.Start + best.Value;
			return request.ReturnEndOfArticleOnFailure == true ? article.End : -1;
		}

		private static bool TryGetRange(BookFile book, int? offset, int? length, out int start, out int end)
		{
			start = offset ?? -1;
			end = start + (length ?? 0);
			return start >= 0 && length >= 0 && end <= book.Length;
		}

		private static List<(int Start, int End)> GetSpans(BookFile book, string unit)
		{
			if (unit == "block")
				return book.GetBlockSpans().ToList();
			if (unit == "word")
				return book.GetWordSpans().ToList();
			return null;
		}
	}
}
