// Stands in for Libronix.Utility.Net.WebServiceRequestBase (outside utility library): one HTTP request being built and sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Libronix.Utility.Net
{
	/// <summary>
	/// An HTTP request: method, URI, headers and an optional body, sent with HttpClient under the client's
	/// <see cref="WebServiceRequestSettings"/>.
	/// </summary>
	public abstract class WebServiceRequestBase
	{
		protected WebServiceRequestBase(Uri uri, WebServiceRequestSettings settings)
		{
			Uri = uri ?? throw new ArgumentNullException(nameof(uri));
			Settings = settings ?? new WebServiceRequestSettings();
			Method = "GET";
			AdditionalHeaders = new List<KeyValuePair<string, string>>();
		}

		public Uri Uri { get; }

		public WebServiceRequestSettings Settings { get; }

		public string Method { get; set; }

		public byte[] Content { get; set; }

		public string ContentType { get; set; }

		/// <summary>
		/// Sends the body gzip-compressed.
		/// </summary>
		public bool CompressContent { get; set; }

		public string IfNoneMatch { get; set; }

		public List<KeyValuePair<string, string>> AdditionalHeaders { get; }

		/// <summary>
		/// Sends the request. The caller's token cancelling gives <see cref="OperationCanceledException"/>;
		/// a timeout or a failure to connect gives <see cref="WebServiceException"/>.
		/// </summary>
		protected async Task<HttpResponseMessage> SendAsync(CancellationToken cancellationToken)
		{
			using var request = CreateHttpRequestMessage();
			using var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			timeoutSource.CancelAfter(Settings.DefaultTimeout ?? TimeSpan.FromSeconds(100));
			try
			{
				var client = Settings.DisableNagleAlgorithm ? s_noDelayClient.Value : s_client.Value;
				return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead, timeoutSource.Token).ConfigureAwait(false);
			}
			catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
			{
				throw;
			}
			catch (OperationCanceledException ex)
			{
				throw new WebServiceException("The request to " + Uri + " timed out.", innerException: ex);
			}
			catch (HttpRequestException ex)
			{
				throw new WebServiceException("The request to " + Uri + " failed: " + ex.Message, innerException: ex);
			}
		}

		HttpRequestMessage CreateHttpRequestMessage()
		{
			var request = new HttpRequestMessage(new HttpMethod(Method), Uri);
			if (Settings.DefaultHeaders != null)
			{
				foreach (string name in Settings.DefaultHeaders.AllKeys)
					request.Headers.TryAddWithoutValidation(name, Settings.DefaultHeaders[name]);
			}
			if (Settings.UserAgent != null)
				request.Headers.TryAddWithoutValidation("User-Agent", Settings.UserAgent);
			string authorization = Settings.AuthorizationHeaderCreator != null ?
				Settings.AuthorizationHeaderCreator(new WebServiceRequestInfo(Uri, Method)) : Settings.AuthorizationHeader;
			if (authorization != null)
				request.Headers.TryAddWithoutValidation("Authorization", authorization);
			if (Settings.Disable100Continue)
				request.Headers.ExpectContinue = false;
			if (IfNoneMatch != null)
				request.Headers.TryAddWithoutValidation("If-None-Match", IfNoneMatch);

			if (Content != null)
			{
				byte[] content = CompressContent ? Compress(Content) : Content;
				request.Content = new ByteArrayContent(content);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", ContentType ?? "application/octet-stream");
				if (CompressContent)
					request.Content.Headers.ContentEncoding.Add("gzip");
			}

			foreach (var header in AdditionalHeaders)
			{
				request.Headers.Remove(header.Key);
				if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
					request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			return request;
		}

		static byte[] Compress(byte[] content)
		{
			using var stream = new MemoryStream();
			using (var gzip = new GZipStream(stream, CompressionLevel.Fastest, true))
				gzip.Write(content, 0, content.Length);
			return stream.ToArray();
		}

		static HttpClient CreateClient(bool noDelay)
		{
			var handler = new SocketsHttpHandler { AllowAutoRedirect = true, UseCookies = false };
			if (noDelay)
			{
				handler.ConnectCallback = async (context, cancellationToken) =>
				{
					var socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
					try
					{
						await socket.ConnectAsync(context.DnsEndPoint, cancellationToken).ConfigureAwait(false);
						return new NetworkStream(socket, true);
					}
					catch
					{
						socket.Dispose();
						throw;
					}
				};
			}
			return new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
		}

		static readonly Lazy<HttpClient> s_client = new Lazy<HttpClient>(() => CreateClient(false));
		static readonly Lazy<HttpClient> s_noDelayClient = new Lazy<HttpClient>(() => CreateClient(true));
	}
}
