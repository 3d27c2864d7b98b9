using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Backend.Tests.Sync;
using Torbevex.NotesApi.ClientCore.BibleWorks;
using Torbevex.NotesApi.Core.BibleWorks;
using Xunit;

namespace Backend.Tests.Notes
{
	public class BibleWorksImportTests
	{
		[Fact]
		public async Task ImportPostsNoteFilesOfEachSubfolderAsZip()
		{
			using var folder = new TestFolder();
			var directory = folder.Path;
			Directory.CreateDirectory(Path.Combine(directory, "Notes"));
			Directory.CreateDirectory(Path.Combine(directory, "Other"));
			File.WriteAllText(Path.Combine(directory, "Notes", "John 3.rtf"), "{\\rtf1 For God so loved}");
			File.WriteAllText(Path.Combine(directory, "Notes", "readme.txt"), "not a note");
			File.WriteAllText(Path.Combine(directory, "Other", "Rom 8.RTF"), "{\\rtf1 No condemnation}");
			File.WriteAllText(Path.Combine(directory, "loose.rtf"), "{\\rtf1 top level}");

			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var baseUrl = "http://127.0.0.1:" + ((IPEndPoint) probe.LocalEndpoint).Port + "/bw/";
			probe.Stop();
			using var listener = new HttpListener();
			listener.Prefixes.Add(baseUrl);
			listener.Start();
			var received = Task.Run(async () =>
			{
				var context = await listener.GetContextAsync();
				var entries = new Dictionary<string, string>();
				using (var body = new MemoryStream())
				{
					await context.Request.InputStream.CopyToAsync(body);
					body.Position = 0;
					using var zip = new ZipArchive(body, ZipArchiveMode.Read);
					foreach (var entry in zip.Entries)
					{
						using var reader = new StreamReader(entry.Open());
						entries[entry.FullName] = reader.ReadToEnd();
					}
				}
				var response = Encoding.UTF8.GetBytes("{\"importedNoteCount\":" + entries.Count + "}");
				context.Response.ContentType = "application/json";
				await context.Response.OutputStream.WriteAsync(response);
				context.Response.Close();
				return (context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.ContentType, entries);
			});

			var service = new BibleWorksImportService(new BibleWorksImportServiceSettings
			{
				FileProvider = new PhysicalBibleWorksFileProvider(),
				Importer = new HttpClientBibleWorksImporter(new HttpClientBibleWorksImporterSettings { BaseUrl = baseUrl }),
			});
			var result = await service.ImportNoteFilesFromDirectoryAsync(directory, CancellationToken.None);

			var (method, path, contentType, entries) = await received;
			Assert.Equal(("POST", "/bw/import", "application/zip"), (method, path, contentType));
			Assert.Equal(new[] { "Notes/John 3.rtf", "Other/Rom 8.RTF" }, entries.Keys.OrderBy(x => x, StringComparer.Ordinal));
			Assert.Equal("{\\rtf1 No condemnation}", entries["Other/Rom 8.RTF"]);
			Assert.Equal(2, result.Value.ImportedNoteCount);
		}
	}
}
