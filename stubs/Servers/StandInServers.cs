// Part of the stand-in servers (stubs/Servers), standing in for the app's web services: one HTTP server on 127.0.0.1
// serving all of them under one port, each under its own root path, with all data in memory:
//   /notes             notes sync (Torbevex.NotesApi.v1's NotesApiHttpHandler: GET /sync, POST /sync/create, /sync/get, /sync/up,
//                      GET /sync/down) and the BibleWorks note import (POST /import)
//   /guidedlearning    course templates and plans (Torbevex.GuidedLearningApi.v1's handler: /templates, /plans, ...) and course sync (Torbevex.GuidedLearningApi.Sync.v1's
//                      handler: GET /sync, POST /sync/docs, /sync/up, GET /sync/down, /sync/docs/{doc}/{kind})
//   /preferences       preferences sync (JsonSyncService's protocol: POST /upload, GET /download)
//   /userevents        user events (GET /events, POST /raise)
//   /resourcemetadata  custom resource metadata (GET /metadata, GET and PUT /metadata/{id})
// Every request must carry the OAuth 1.0 Authorization header of a known user (PLAINTEXT or HMAC-SHA1); one without
// it is refused with 401. Each user has their own data. Tests start it in-process (Start/Stop); Program runs it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;
using Torbevex.GuidedLearningApi.Sync.v1.Http;
using Torbevex.GuidedLearningApi.v1.Http;
using Torbevex.NotesApi.v1.Http;

namespace Servers
{
	public sealed class StandInServers : IDisposable
	{
		public const string NotesRoot = "/notes";
		public const string GuidedLearningRoot = "/guidedlearning";
		public const string PreferencesRoot = "/preferences";
		public const string UserEventsRoot = "/userevents";
		public const string ResourceMetadataRoot = "/resourcemetadata";

		/// <param name="templatesFolder">The folder of course templates (*.json), or null for none.</param>
		/// <param name="users">The users the servers know; <see cref="ServerUser.Default"/> if none.</param>
		public StandInServers(string templatesFolder = null, IEnumerable<ServerUser> users = null)
		{
			m_templates = new TemplateLibrary(templatesFolder);
			Users = (users ?? Enumerable.Empty<ServerUser>()).ToList();
			if (Users.Count == 0)
				Users = new[] { ServerUser.Default };
		}

		public IReadOnlyList<ServerUser> Users { get; }

		/// <summary>
		/// http://127.0.0.1:{port}/ once started.
		/// </summary>
		public Uri BaseUri { get; private set; }

		/// <summary>
		/// Called with a line for each request served.
		/// </summary>
		public Action<string> Log { get; set; }

		/// <summary>
		/// Starts serving on 127.0.0.1 at the port (a free one if 0).
		/// </summary>
		public void Start(int port = 0)
		{
			if (m_listener != null)
				throw new InvalidOperationException("The servers are already running.");
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint) probe.LocalEndpoint).Port;
				probe.Stop();
			}
			BaseUri = new Uri("http://127.0.0.1:" + port + "/");
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUri.AbsoluteUri);
			m_listener.Start();
			var listener = m_listener;
			m_loop = Task.Run(() => ListenAsync(listener));
		}

		public void Stop()
		{
			var listener = Interlocked.Exchange(ref m_listener, null);
			if (listener == null)
				return;
			listener.Close();
			m_loop?.Wait(TimeSpan.FromSeconds(5));
		}

		public void Dispose() => Stop();

		/// <summary>
		/// Answers one request: the user its credentials name, then the service its path names.
		/// </summary>
		public async Task<HttpResponseMessage> HandleAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			string authorization = request.Headers.TryGetValues("Authorization", out var values) ? values.FirstOrDefault() : null;
			var user = OAuthVerifier.TryGetUser(authorization, request.Method.Method, request.RequestUri, Users);
			if (user == null)
			{
				var refusal = HttpMessages.Error(HttpStatusCode.Unauthorized, ServiceErrors.CreateNotAuthenticated());
				refusal.Headers.WwwAuthenticate.ParseAdd("OAuth realm=\"stand-in servers\"");
				return refusal;
			}
			var userData = m_users.GetOrAdd(user.AccessToken, _ => new UserData(user));

			string path = request.RequestUri.AbsolutePath;
			string root = "/" + path.Split('/')[1];
			string subPath = path.Substring(root.Length);
			var settings = new ServiceHttpHandlerSettings { RootPath = root };
			HttpResponseMessage response = null;
			switch (root)
			{
			case NotesRoot:
				response = await NoteImportService.TryHandleAsync(request, subPath, userData).ConfigureAwait(false) ??
					await SendAsync(new NotesApiHttpHandler(new NotesSyncService(userData), settings), request, cancellationToken).ConfigureAwait(false);
				break;
			case GuidedLearningRoot:
				var syncHandler = new GuidedLearningSyncApiHttpHandler(new GuidedLearningSyncService(m_templates, userData), settings);
				response = await SendAsync(new GuidedLearningApiHttpHandler(new GuidedLearningService(m_templates, userData), settings) { InnerHandler = syncHandler }, request, cancellationToken).ConfigureAwait(false);
				break;
			case PreferencesRoot:
				response = await PreferencesSyncService.TryHandleAsync(request, subPath, userData).ConfigureAwait(false);
				break;
			case UserEventsRoot:
				response = await UserEventsService.TryHandleAsync(request, subPath, userData).ConfigureAwait(false);
				break;
			case ResourceMetadataRoot:
				response = await ResourceMetadataService.TryHandleAsync(request, subPath, userData).ConfigureAwait(false);
				break;
			}
			return response ?? HttpMessages.Error(HttpStatusCode.NotFound, ServiceErrors.CreateNotFound("Nothing is served at " + request.Method + " " + path + "."));
		}

		static async Task<HttpResponseMessage> SendAsync(HttpMessageHandler handler, HttpRequestMessage request, CancellationToken cancellationToken)
		{
			using var invoker = new HttpMessageInvoker(handler, disposeHandler: true);
			return await invoker.SendAsync(request, cancellationToken).ConfigureAwait(false);
		}

		async Task ListenAsync(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception) when (!listener.IsListening)
				{
					return;
				}
				catch (HttpListenerException)
				{
					continue;
				}
				_ = Task.Run(() => ServeAsync(context));
			}
		}

		async Task ServeAsync(HttpListenerContext context)
		{
			var listenerRequest = context.Request;
			var listenerResponse = context.Response;
			try
			{
				using var request = new HttpRequestMessage(new HttpMethod(listenerRequest.HttpMethod), listenerRequest.Url);
				var body = new MemoryStream();
				await listenerRequest.InputStream.CopyToAsync(body).ConfigureAwait(false);
				request.Content = new ByteArrayContent(body.ToArray());
				foreach (string name in listenerRequest.Headers.AllKeys)
				{
					string value = listenerRequest.Headers[name];
					if (!request.Headers.TryAddWithoutValidation(name, value))
						request.Content.Headers.TryAddWithoutValidation(name, value);
				}

				using var response = await HandleAsync(request, CancellationToken.None).ConfigureAwait(false);
				Log?.Invoke(listenerRequest.HttpMethod + " " + listenerRequest.Url.PathAndQuery + " -> " + (int) response.StatusCode);
				listenerResponse.StatusCode = (int) response.StatusCode;
				foreach (var header in response.Headers.Concat(response.Content?.Headers ?? Enumerable.Empty<KeyValuePair<string, IEnumerable<string>>>()))
				{
					if (header.Key == "Content-Length" || header.Key == "Transfer-Encoding")
						continue;
					if (header.Key == "Content-Type")
						listenerResponse.ContentType = string.Join(", ", header.Value);
					else
						listenerResponse.AddHeader(header.Key, string.Join(", ", header.Value));
				}
				byte[] content = response.Content == null ? Array.Empty<byte>() : await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				listenerResponse.ContentLength64 = content.Length;
				if (content.Length != 0)
					await listenerResponse.OutputStream.WriteAsync(content, 0, content.Length).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				Log?.Invoke(listenerRequest.HttpMethod + " " + listenerRequest.Url.PathAndQuery + " failed: " + exception.Message);
				try
				{
					listenerResponse.StatusCode = (int) HttpStatusCode.InternalServerError;
				}
				catch (InvalidOperationException)
				{
				}
			}
			finally
			{
				try
				{
					listenerResponse.Close();
				}
				catch (HttpListenerException)
				{
				}
			}
		}

		readonly TemplateLibrary m_templates;
		readonly ConcurrentDictionary<string, UserData> m_users = new ConcurrentDictionary<string, UserData>(StringComparer.Ordinal);
		HttpListener m_listener;
		Task m_loop;
	}
}
