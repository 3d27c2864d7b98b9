using System.IO;

namespace Torbevex.NotesApi.Core.BibleWorks
{
	/// <summary>
	/// A file or folder seen by an <see cref="IBibleWorksFileProvider"/>.
	/// </summary>
	public interface IBibleWorksFileInfo
	{
		bool Exists { get; }

		bool IsDirectory { get; }

		string FullName { get; }

		string Name { get; }

		Stream CreateReadStream();
	}
}
