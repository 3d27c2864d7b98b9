using System.Collections.Generic;

namespace Torbevex.NotesApi.Core.BibleWorks
{
	/// <summary>
	/// Reads the folders of a BibleWorks installation.
	/// </summary>
	public interface IBibleWorksFileProvider
	{
		IBibleWorksFileInfo GetFileInfo(string path);

		/// <summary>
		/// The files and folders directly in a folder; none for a path that is not a folder.
		/// </summary>
		IEnumerable<IBibleWorksFileInfo> GetFileInfos(string path);
	}
}
