// Stands in for Libronix.SearchEngine.Resource (outside library): one milestone index of a book: its segments in
// offset order, each with its values (references or headwords).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Libronix.SearchEngine.Resource
{
	public abstract class TextSegmentIndex
	{
		internal TextSegmentIndex(IEnumerable<KeyValuePair<TextSegment, string>> rows)
		{
			var values = new Dictionary<TextSegment, List<string>>();
			foreach (var row in rows)
			{
				if (!values.TryGetValue(row.Key, out var list))
					values.Add(row.Key, list = new List<string>());
				list.Add(row.Value);
			}
			m_values = values;
			m_segments = values.Keys.OrderBy(x => x.Offset).ThenBy(x => x.Length).ToArray();
		}

		/// <summary>
		/// The segment containing the offset (the latest-starting one where segments overlap), or null.
		/// </summary>
		public TextSegment? FindTextSegmentContainingOffset(int offset)
		{
			for (int index = FindLastStartingAtOrBefore(offset); index >= 0; index--)
			{
				if (m_segments[index].Contains(offset))
					return m_segments[index];
			}
			return null;
		}

		/// <summary>
		/// The nearest segments ending at or before the offset and starting after it.
		/// </summary>
		public (TextSegment? before, TextSegment? after) FindInsertPosition(int offset)
		{
			TextSegment? before = null;
			TextSegment? after = null;
			foreach (var segment in m_segments)
			{
				if (segment.Offset + segment.Length <= offset)
					before = segment;
				else if (segment.Offset > offset)
				{
					after = segment;
					break;
				}
			}
			return (before, after);
		}

		internal IReadOnlyList<TextSegment> Segments => m_segments;

		internal IReadOnlyList<string> GetValues(TextSegment segment) =>
			m_values.TryGetValue(segment, out var values) ? values : (IReadOnlyList<string>) Array.Empty<string>();

		private int FindLastStartingAtOrBefore(int offset)
		{
			int low = 0, high = m_segments.Length - 1, found = -1;
			while (low <= high)
			{
				int middle = (low + high) / 2;
				if (m_segments[middle].Offset <= offset)
				{
					found = middle;
					low = middle + 1;
				}
				else
				{
					high = middle - 1;
				}
			}
			return found;
		}

		private readonly Dictionary<TextSegment, List<string>> m_values;
		private readonly TextSegment[] m_segments;
	}
}
