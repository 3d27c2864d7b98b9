/*
 * Imports a folder of rich text note files into the servers' notes service, then syncs the result
 * into a new notes database to read it back. The folder mixes two valid note files, an .rtf file
 * that is not rich text, a .txt file with rich text content, an upper-case extension and a file at
 * the top level. The counts therefore show which files are picked up and which fail. Every import
 * request is signed with the first server user's OAuth HMAC-SHA1 credentials.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Backend.Tests.Notes;
using Backend.Tests.Sync;
using Libronix.Utility.OAuth;
using Lorvinix.Sync.Client;
using Servers;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.ClientCore.BibleWorks;
using Torbevex.NotesApi.Core.BibleWorks;
using Torbevex.NotesApi.v1;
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
			Directory.CreateDirectory(Path.Combine(folder.Path, "Romans"));
			File.WriteAllText(Path.Combine(folder.Path, "Genesis", "gen1.rtf"), "{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\b In the beginning\\b0\\par\r\nGod \\u8212? caf\\'e9 & tea}");
			File.WriteAllText(Path.Combine(folder.Path, "Genesis", "gen2.rtf"), "not rich text");
			File.WriteAllText(Path.Combine(folder.Path, "Genesis", "readme.txt"), "{\\rtf1 not a note}");
			File.WriteAllText(Path.Combine(folder.Path, "Romans", "Rom 8.RTF"), "{\\rtf1 No condemnation}");
			File.WriteAllText(Path.Combine(folder.Path, "loose.rtf"), "{\\rtf1 top level}");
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

			Assert.Equal(2, result.Value.ImportedNoteCount);
			// Only gen2.rtf is expected to fail, named relative to the folder with a forward
			// slash. readme.txt and the top-level loose.rtf are not imported, while "Rom 8.RTF" is
			// despite its upper-case extension.
			Assert.Equal(new[] { "Genesis/gen2.rtf" }, result.Value.FailedFileNames);

			// The imported notes sync down to a device and read back as rich text of their files' text.
			using var device = new NotesTestContext();
			// The device syncs as the same first user who imported, so it receives the imported
			// notes.
			Assert.Equal(SyncResult.Success, await device.CreateSyncClient(servers).SyncAsync(SyncPurpose.Normal));
			var notes = (await device.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto())).Value.Notes;
			Assert.Equal(new[]
			{
				"<RichText><Paragraph><Run>In the beginning</Run></Paragraph><Paragraph><Run>God \u2014 caf\u00e9 &amp; tea</Run></Paragraph></RichText>",
				"<RichText><Paragraph><Run>No condemnation</Run></Paragraph></RichText>",
			}, notes.Select(x => x.Content.RichText).OrderBy(x => x, StringComparer.Ordinal));
		}
	}
}
