/*
 * Serves BibleWorks folders from the local disk by wrapping System.IO entries. A path is treated
 * as a folder when one exists there, and as a file otherwise.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Torbevex.NotesApi.Core.BibleWorks
{
	/// <summary>
	/// An <see cref="IBibleWorksFileProvider"/> over the local file system.
	/// </summary>
	public sealed class PhysicalBibleWorksFileProvider : IBibleWorksFileProvider
	{
		/// <summary>
		/// A path that is neither a folder nor a file gives a file wrapper whose Exists is false.
		/// </summary>
		public IBibleWorksFileInfo GetFileInfo(string path) =>
			Directory.Exists(path) ? new FileInfo(new DirectoryInfo(path)) : new FileInfo(new System.IO.FileInfo(path));

		/// <summary>
		/// Entries are sorted by ordinal name and copied into a list, so the order is stable.
		/// </summary>
		public IEnumerable<IBibleWorksFileInfo> GetFileInfos(string path) =>
			Directory.Exists(path) ? new DirectoryInfo(path).EnumerateFileSystemInfos().OrderBy(x => x.Name, System.StringComparer.Ordinal).Select(x => (IBibleWorksFileInfo) new FileInfo(x)).ToList() : Enumerable.Empty<IBibleWorksFileInfo>();

		private sealed class FileInfo : IBibleWorksFileInfo
		{
			public FileInfo(FileSystemInfo info) => m_info = info;

			public bool Exists => m_info.Exists;

			public bool IsDirectory => m_info is DirectoryInfo;

			public string FullName => m_info.FullName;

			public string Name => m_info.Name;

			/// <summary>
			/// Opens a new read stream on each call. The caller must dispose it.
			/// </summary>
			public Stream CreateReadStream() => File.OpenRead(m_info.FullName);

			private readonly FileSystemInfo m_info;
		}
	}
}
