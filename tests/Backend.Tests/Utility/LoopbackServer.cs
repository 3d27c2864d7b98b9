/*
 * Picks a free loopback port by briefly binding a TcpListener to port 0, then serves that port
 * with an HttpListener. A background loop passes each request to the handler and closes the
 * response afterwards.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Backend.Tests.Utility
{
	/// <summary>
	/// An HttpListener on 127.0.0.1 (free port) that answers each request with the given handler.
	/// </summary>
	sealed class LoopbackServer : IDisposable
	{
		public LoopbackServer(Action<HttpListenerContext> handle)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint) probe.LocalEndpoint).Port;
			// The port is released before HttpListener claims it.
			probe.Stop();

			BaseUri = new Uri("http://127.0.0.1:" + port + "/");
			m_listener = new HttpListener();
			m_listener.Prefixes.Add(BaseUri.AbsoluteUri);
			m_listener.Start();
			Task.Run(async () =>
			{
				while (m_listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = await m_listener.GetContextAsync();
					}
					catch (Exception)
					{
						// Ends the loop when GetContextAsync fails, as it does once Dispose closes
						// the listener.
						return;
					}
					try
					{
						handle(context);
					}
					finally
					{
						// Closing in finally sends the response even if the handler throws.
						context.Response.Close();
					}
				}
			});
		}

		public Uri BaseUri { get; }

		public void Dispose() => m_listener.Close();

		readonly HttpListener m_listener;
	}
}
