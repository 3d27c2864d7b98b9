/*
 * Gathers note files from the two-level folder tree under a given path and hands them to an
 * importer as one batch. The constructor takes the importer and file provider from the settings
 * and throws if either is null. The import method checks that the path exists and is a directory.
 * It then lists the children of each entry under it, keeps the non-directory ones whose joined
 * name passes the file-name check, and returns the importer's result unchanged.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.Core.BibleWorks;

namespace Torbevex.NotesApi.ClientCore.BibleWorks
{
	public sealed class BibleWorksImportService
	{
		public BibleWorksImportService(BibleWorksImportServiceSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));
			m_importer = settings.Importer ?? throw new ArgumentException("Importer is required.", nameof(settings));
			m_fileProvider = settings.FileProvider ?? throw new ArgumentException("FileProvider is required.", nameof(settings));
		}

		public async Task<ServiceResult<ImportNoteFilesResponseDto>> ImportNoteFilesFromDirectoryAsync(string notesDirectory, CancellationToken cancellationToken)
		{
			var fileInfo = m_fileProvider.GetFileInfo(notesDirectory);
			if (!fileInfo.Exists)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'{notesDirectory}' does not exist."));
			if (!fileInfo.IsDirectory)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"'{notesDirectory}' is not a directory."));

			// Each name joins the child folder's name and the file's name, such as "Sub/note1".
			// Streams are not opened here; each file passes its stream factory to the importer.
			var noteFiles = m_fileProvider.GetFileInfos(fileInfo.FullName)
				.SelectMany(directoryInfo => m_fileProvider.GetFileInfos(directoryInfo.FullName)
					.Where(x => !x.IsDirectory)
					.Select(x => new BibleWorksNoteFile($"{directoryInfo.Name}/{x.Name}", x.CreateReadStream)))
				.Where(x => BibleWorksImportUtility.IsValidFileName(x.Name))
				.ToList();

			return await m_importer.ImportNoteFilesAsync(noteFiles, cancellationToken).ConfigureAwait(false);
		}

		private readonly IBibleWorksFileProvider m_fileProvider;
		private readonly IBibleWorksImporter m_importer;
	}
}
