// Stands in for Libronix.SearchEngine.Resource (outside library): a run of consecutive segments of one index.
namespace Libronix.SearchEngine.Resource
{
	public sealed class TextSegmentRange
	{
		public TextSegmentRange(TextSegment start, TextSegment end)
		{
			Start = start;
			End = end;
		}

		public TextSegment Start { get; }

		public TextSegment End { get; }
	}
}
