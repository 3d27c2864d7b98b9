// Stands in for Libronix.DigitalLibrary (outside library): the offset map of one older version of a book (format in
// PositionUpgradeManifest.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Libronix.DigitalLibrary
{
	internal sealed class PositionUpgradeMap
	{
		public static PositionUpgradeMap TryCreate(byte[] bytes)
		{
			var map = new PositionUpgradeMap();
			using (var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8))
			{
				foreach (var fields in PositionUpgradeManifest.ReadLines(reader))
				{
					if (fields.Length == 3 && fields[0] == "article" && TryParse(fields[2], out int articleOffset))
						map.m_articleOffsets[fields[1]] = articleOffset;
					else if (fields.Length == 4 && fields[0] == "span" && TryParse(fields[1], out int oldStart) && TryParse(fields[2], out int length) && TryParse(fields[3], out int newStart))
						map.m_spans.Add((oldStart, length, newStart));
					else
						return null;
				}
			}
			return map;
		}

		public bool TryGetArticleOffset(string articleId, out int offset) => m_articleOffsets.TryGetValue(articleId ?? "", out offset);

		/// <summary>
		/// Maps an old offset; false when the text at that offset was removed.
		/// </summary>
		public bool TryMapOffset(int oldOffset, out int newOffset)
		{
			foreach (var (oldStart, length, newStart) in m_spans)
			{
				if (oldOffset >= oldStart && oldOffset <= oldStart + length)
				{
					newOffset = newStart + (oldOffset - oldStart);
					return true;
				}
			}
			newOffset = -1;
			return false;
		}

		private static bool TryParse(string text, out int value) => int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);

		private readonly Dictionary<string, int> m_articleOffsets = new Dictionary<string, int>(StringComparer.Ordinal);
		private readonly List<(int OldStart, int Length, int NewStart)> m_spans = new List<(int, int, int)>();
	}
}
