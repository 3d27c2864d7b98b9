using Torbevex.NotesApi.Core.BibleWorks;

namespace Torbevex.NotesApi.ClientCore.BibleWorks
{
	/// <summary>
	/// Both properties are required by BibleWorksImportService.
	/// </summary>
	public sealed class BibleWorksImportServiceSettings
	{
		/// <summary>
		/// The file provider.
		/// </summary>
		public IBibleWorksFileProvider? FileProvider { get; set; }

		/// <summary>
		/// The importer.
		/// </summary>
		public IBibleWorksImporter? Importer { get; set; }
	}
}
