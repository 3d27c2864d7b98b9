using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.NotesApi.Core.BibleWorks
{
	/// <summary>
	/// Imports BibleWorks note files as notes.
	/// </summary>
	public interface IBibleWorksImporter
	{
		Task<ServiceResult<ImportNoteFilesResponseDto>> ImportNoteFilesAsync(IReadOnlyList<BibleWorksNoteFile> noteFiles, CancellationToken cancellationToken);
	}
}
