using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Backend.Tests.Sync;
using Libronix.Utility.OAuth;
using Servers;
using Torbevex.NotesApi.ClientCore.BibleWorks;
using Torbevex.NotesApi.Core.BibleWorks;
using Xunit;

namespace Backend.Tests.Servers
{
	public class NoteImportTests
	{
		[Fact]
		public async Task BibleWorksFolderImportAgainstServers()
		{
			using var servers = new StandInServers();
			servers.Start();
			var user = servers.Users[0];
			using var folder = new TestFolder();
			Directory.CreateDirectory(Path.Combine(folder.Path, "Genesis"));
			File.WriteAllText(Path.Combine(folder.Path, "Genesis", "gen1.rtf"), "{\\rtf1\\ansi In the beginning.}");
			File.WriteAllText(Path.Combine(folder.Path, "Genesis", "gen2.rtf"), "not rich text");
			var service = new BibleWorksImportService(new BibleWorksImportServiceSettings
			{
				FileProvider = new PhysicalBibleWorksFileProvider(),
				Importer = new HttpClientBibleWorksImporter(new HttpClientBibleWorksImporterSettings
				{
					BaseUrl = servers.BaseUri.AbsoluteUri + StandInServers.NotesRoot.TrimStart('/'),
					AuthorizationHeaderCreator = (uri, method) => OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(uri, method.Method, user.ConsumerToken, user.ConsumerSecret, user.AccessToken, user.AccessSecret),
					HttpClient = new HttpClient(),
				}),
			});

			var result = await service.ImportNoteFilesFromDirectoryAsync(folder.Path, CancellationToken.None);

			Assert.Equal(1, result.Value.ImportedNoteCount);
			Assert.Equal(new[] { "Genesis/gen2.rtf" }, result.Value.FailedFileNames);
		}
	}
}
