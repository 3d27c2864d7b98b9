// Stands in for Libronix.SearchEngine.Resource (outside library): a milestone index whose segments carry references of
// one data type (e.g. the Bible verses of a Bible).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Libronix.DataTypes;

namespace Libronix.SearchEngine.Resource
{
	public sealed class TextSegmentReferenceIndex : TextSegmentIndex
	{
		internal TextSegmentReferenceIndex(DataType dataType, IEnumerable<KeyValuePair<TextSegment, string>> rows)
			: base(rows)
		{
			DataType = dataType;
		}

		public DataType DataType { get; }

		/// <summary>
		/// The references of a segment; saved references that no longer load are left out.
		/// </summary>
		public IEnumerable<DataTypeReference> FindReferences(TextSegment segment) => GetReferences(segment);

		/// <summary>
		/// The runs of consecutive segments that have a reference intersecting the given one, in offset order.
		/// </summary>
		public IEnumerable<TextSegmentRange> FindTextSegmentReferences(DataTypeReference reference)
		{
			var ranges = new List<TextSegmentRange>();
			if (reference == null)
				return ranges;

			int runStart = -1;
			for (int index = 0; index <= Segments.Count; index++)
			{
				bool matches = index < Segments.Count && GetReferences(Segments[index]).Any(x => x.Intersects(reference));
				if (matches && runStart == -1)
				{
					runStart = index;
				}
				else if (!matches && runStart != -1)
				{
					ranges.Add(new TextSegmentRange(Segments[runStart], Segments[index - 1]));
					runStart = -1;
				}
			}
			return ranges;
		}

		private IReadOnlyList<DataTypeReference> GetReferences(TextSegment segment) =>
			m_references.GetOrAdd(segment, x => GetValues(x).Select(value => DataTypeManager.Instance.LoadReference(value)).Where(value => value != null).ToList());

		private readonly ConcurrentDictionary<TextSegment, IReadOnlyList<DataTypeReference>> m_references = new ConcurrentDictionary<TextSegment, IReadOnlyList<DataTypeReference>>();
	}
}
