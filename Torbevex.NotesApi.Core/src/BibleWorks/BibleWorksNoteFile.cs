using System;
using System.IO;

namespace Torbevex.NotesApi.Core.BibleWorks
{
	/// <summary>
	/// One note file to import: its name ("folder/file") and how to read it.
	/// </summary>
	public sealed class BibleWorksNoteFile
	{
		public BibleWorksNoteFile(string name, Func<Stream> createReadStream)
		{
			Name = name ?? throw new ArgumentNullException(nameof(name));
			m_createReadStream = createReadStream ?? throw new ArgumentNullException(nameof(createReadStream));
		}

		public string Name { get; }

		public Stream CreateReadStream() => m_createReadStream();

		private readonly Func<Stream> m_createReadStream;
	}
}
