using System;
using System.IO;

namespace Torbevex.NotesApi.Core.BibleWorks
{
	public static class BibleWorksImportUtility
	{
		/// <summary>
		/// BibleWorks keeps each note in an .rtf file; hidden files (starting with '.') are skipped.
		/// </summary>
		public static bool IsValidFileName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return false;
			var fileName = name.Substring(name.LastIndexOf('/') + 1);
			return fileName.Length > 4 && !fileName.StartsWith(".", StringComparison.Ordinal) &&
				string.Equals(Path.GetExtension(fileName), ".rtf", StringComparison.OrdinalIgnoreCase);
		}
	}
}
