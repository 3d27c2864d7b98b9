using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Turns legacy (resource id, text range) attachment points into Notes API text-range anchors, one per request, in order.
	/// </summary>
	public interface INoteAnchorTextRangeConverter
	{
		Task<IReadOnlyList<NoteAnchorTextRangeDto>> ConvertToNoteAnchorTextRangesAsync(IReadOnlyList<(string resourceId, string textRange)> requests, CancellationToken cancellationToken);
	}
}
