using System;
using System.IO;

namespace Backend.Tests.Sync
{
	/// <summary>
	/// A new empty folder under the temp folder, deleted (as far as possible) on dispose.
	/// </summary>
	sealed class TestFolder : IDisposable
	{
		public TestFolder()
		{
			Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "BackendTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path);
		}

		public string Path { get; }

		public void Dispose()
		{
			Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
			try
			{
				Directory.Delete(Path, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
