// Stands in for Libronix.SearchEngine.Resource (outside library): a milestone index whose segments carry headwords in
// one language (e.g. the entries of a dictionary).
using System.Collections.Generic;
using Libronix.Utility;

namespace Libronix.SearchEngine.Resource
{
	public sealed class TextSegmentHeadwordIndex : TextSegmentIndex
	{
		internal TextSegmentHeadwordIndex(LanguageName language, IEnumerable<KeyValuePair<TextSegment, string>> rows)
			: base(rows)
		{
			Language = language;
		}

		public LanguageName Language { get; }

		public IEnumerable<string> FindHeadwords(TextSegment segment) => GetValues(segment);
	}
}
