// Part of the stand-in servers (stubs/Servers), standing in for the notes web service's BibleWorks import, where Torbevex.NotesApi.ClientCore's
// HttpClientBibleWorksImporter posts its zip ({notes root}/import, application/zip): each BibleWorks note file
// (a "folder/name.rtf" entry, not hidden) holding RTF becomes a note of the user, stored in the notes sync store (a
// heading with the import's id and a content item holding the file's text as rich text), so the user's devices get it
// on their next sync. The answer is {"importedNoteCount": n, "failedFileNames": [...]}, the names of the files that
// held no RTF.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Torbevex.NotesApi.v1;

namespace Servers
{
	static class NoteImportService
	{
		public static async Task<HttpResponseMessage> TryHandleAsync(HttpRequestMessage request, string path, UserData user)
		{
			if (path != "/import" || request.Method != HttpMethod.Post)
				return null;
			var files = new List<KeyValuePair<string, string>>();
			try
			{
				using var stream = new MemoryStream(request.Content == null ? Array.Empty<byte>() : await request.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
				using var zip = new ZipArchive(stream, ZipArchiveMode.Read);
				foreach (var entry in zip.Entries)
				{
					if (entry.FullName.EndsWith("/", StringComparison.Ordinal))
						continue;
					using var reader = new StreamReader(entry.Open(), Encoding.Latin1);
					files.Add(new KeyValuePair<string, string>(entry.FullName, await reader.ReadToEndAsync().ConfigureAwait(false)));
				}
			}
			catch (InvalidDataException)
			{
				return HttpMessages.BadRequest("The body is not a zip archive.");
			}

			string importId = Guid.NewGuid().ToString("N");
			int importedCount = 0;
			var failedNames = new JArray();
			foreach (var file in files)
			{
				string fileName = file.Key.Substring(file.Key.LastIndexOf('/') + 1);
				bool isNoteFile = file.Key.Contains('/') && !fileName.StartsWith(".", StringComparison.Ordinal) && fileName.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase);
				if (!isNoteFile || !file.Value.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
				{
					failedNames.Add(file.Key);
					continue;
				}

				string docId = Guid.NewGuid().ToString("N");
				string now = NotesSyncService.Now();
				string userId = user.User.UserId.ToString(CultureInfo.InvariantCulture);
				user.Notes.Add(new SyncItemDto
				{
					Id = new SyncId(docId, SyncItemKind.NoteHeading).ToString(),
					Sync = new SyncDataDto { Modified = now, User = userId },
					NoteHeading = new NoteHeadingDto { Created = now, CreatedBy = userId, ExternalId = docId, ImportId = importId, NoteKind = NoteKind.Note, IsTrashed = false },
				}, null);
				user.Notes.Add(new SyncItemDto
				{
					Id = new SyncId(docId, SyncItemKind.NoteContent).ToString(),
					Sync = new SyncDataDto { Modified = now, User = userId },
					NoteContent = new NoteContentDto { RichText = ConvertRtfToRichText(file.Value) },
				}, null);
				importedCount++;
			}
			return HttpMessages.Json(HttpStatusCode.OK, new JObject { ["importedNoteCount"] = importedCount, ["failedFileNames"] = failedNames });
		}

		// \par starts a paragraph; {\*…}, {\fonttbl…} and {\colortbl…} groups, other control words and braces are dropped;
		// \'hh (Windows-1252) and \uN (skipping its one fallback character) stand for their characters.
		static string ConvertRtfToRichText(string rtf)
		{
			string text = Regex.Replace(rtf, @"\{\\(?:\*|fonttbl|colortbl)(?>[^{}]+|\{(?<d>)|\}(?<-d>))*\}|\\par(?![a-z]) ?|\\'([0-9a-fA-F]{2})|\\u(-?[0-9]+) ?(?:\\'..|[^\\{}])?|\\[a-z]+-?[0-9]* ?|[{}\r\n]", match =>
				match.Groups[1].Success ? CodePagesEncodingProvider.Instance.GetEncoding(1252).GetString(new[] { Convert.ToByte(match.Groups[1].Value, 16) }) :
				match.Groups[2].Success ? ((char) int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture)).ToString() :
				match.Value.StartsWith("\\par", StringComparison.Ordinal) ? "\n" : "");
			return "<RichText>" + string.Concat(text.Split('\n').Select(x => "<Paragraph><Run>" + SecurityElement.Escape(x) + "</Run></Paragraph>")) + "</RichText>";
		}
	}
}
