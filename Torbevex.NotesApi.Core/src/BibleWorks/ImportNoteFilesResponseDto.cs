using System.Collections.Generic;
using Facility.Core;
using static Facility.Core.ServiceDataUtility;

namespace Torbevex.NotesApi.Core.BibleWorks
{
	/// <summary>
	/// The import server's answer: how many notes it made, and the files it could not read.
	/// </summary>
	public sealed class ImportNoteFilesResponseDto : ServiceDto<ImportNoteFilesResponseDto>
	{
		public int? ImportedNoteCount { get; set; }

		public IReadOnlyList<string> FailedFileNames { get; set; }

		public override bool IsEquivalentTo(ImportNoteFilesResponseDto other) =>
			other != null && ImportedNoteCount == other.ImportedNoteCount && AreEquivalentFieldValues(FailedFileNames, other.FailedFileNames);
	}
}
