/*
 * Uploads a batch of note files to a service as one zip archive and reads back the import result.
 * The constructor stores the base URL, an optional Authorization header creator and an optional
 * User-Agent. When no client is given, it falls back to a single static HttpClient shared by every
 * instance. The import method first writes every file into an in-memory zip, then posts that
 * buffer to the import endpoint and turns the reply into a service result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;
using Torbevex.NotesApi.Core.BibleWorks;

namespace Torbevex.NotesApi.ClientCore.BibleWorks
{
	public sealed class HttpClientBibleWorksImporter : IBibleWorksImporter
	{
		public HttpClientBibleWorksImporter(HttpClientBibleWorksImporterSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));
			// Trimming keeps exactly one slash before "/import"; a base ending in "/" or "//"
			// loses all of its trailing slashes.
			m_baseUrl = settings.BaseUrl?.TrimEnd('/') ?? throw new ArgumentException("BaseUrl is required.", nameof(settings));
			m_authorizationHeaderCreator = settings.AuthorizationHeaderCreator;
			m_userAgentHeader = settings.UserAgentHeader;
			m_httpClient = settings.HttpClient ?? s_defaultHttpClient;
		}

		public async Task<ServiceResult<ImportNoteFilesResponseDto>> ImportNoteFilesAsync(IReadOnlyList<BibleWorksNoteFile> noteFiles, CancellationToken cancellationToken)
		{
			using (var zipStream = new MemoryStream())
			{
				// leaveOpen keeps the memory stream usable after the archive is disposed. Disposal
				// finishes writing the zip, so the buffer is sent only after this block ends.
				using (var zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Create, leaveOpen: true))
				{
					foreach (var noteFile in noteFiles)
					{
						var zipEntry = zipArchive.CreateEntry(noteFile.Name, CompressionLevel.Optimal);
						using (var writeStream = zipEntry.Open())
						using (var readStream = noteFile.CreateReadStream())
							await readStream.CopyToAsync(writeStream, 4096, cancellationToken).ConfigureAwait(false);
					}
				}

				using (var httpRequest = new HttpRequestMessage(HttpMethod.Post, m_baseUrl + "/import"))
				{
					// Rewinds the buffer, since writing the archive left the position at its end
					// and the content would otherwise be empty.
					zipStream.Position = 0;
					httpRequest.Content = new StreamContent(zipStream);
					httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
					if (m_authorizationHeaderCreator != null)
						httpRequest.Headers.Add("Authorization", m_authorizationHeaderCreator(httpRequest.RequestUri, httpRequest.Method));
					if (m_userAgentHeader != null)
						httpRequest.Headers.Add("User-Agent", m_userAgentHeader);

					using (var httpResponse = await m_httpClient.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
					{
						// Any status other than 200, including other 2xx codes, becomes a failure
						// built from that status.
						if (httpResponse.StatusCode != HttpStatusCode.OK)
							return ServiceResult.Failure(HttpServiceErrors.CreateErrorForStatusCode(httpResponse.StatusCode));
						var readResult = await JsonHttpContentSerializer.Instance.ReadHttpContentAsync<ImportNoteFilesResponseDto>(httpResponse.Content, cancellationToken).ConfigureAwait(false);
						// A body that fails to read as JSON keeps its error details but gets the
						// code InvalidResponse.
						if (readResult.IsFailure)
						{
							var error = readResult.Error;
							error.Code = "InvalidResponse";
							return ServiceResult.Failure(error);
						}
						return readResult;
					}
				}
			}
		}

		private static readonly HttpClient s_defaultHttpClient = HttpServiceUtility.CreateHttpClient();

		private readonly string m_baseUrl;
		private readonly Func<Uri, HttpMethod, string>? m_authorizationHeaderCreator;
		private readonly string? m_userAgentHeader;
		private readonly HttpClient m_httpClient;
	}
}
