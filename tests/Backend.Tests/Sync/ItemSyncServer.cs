using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Backend.Tests.Utility;
using Newtonsoft.Json.Linq;

namespace Backend.Tests.Sync
{
	/// <summary>
	/// An in-memory item-sync web service on 127.0.0.1 speaking JsonSyncService's protocol: an upload based on the
	/// current revision (or a new item) is stored under the next revision, any other upload is a conflict.
	/// </summary>
	sealed class ItemSyncServer : IDisposable
	{
		public ItemSyncServer()
		{
			m_server = new LoopbackServer(Handle);
		}

		public Uri BaseUri => m_server.BaseUri;

		public Dictionary<string, JObject> Items { get; } = new Dictionary<string, JObject>();

		public void Dispose() => m_server.Dispose();

		void Handle(HttpListenerContext context)
		{
			JObject response;
			lock (Items)
			{
				if (context.Request.Url.AbsolutePath.EndsWith("/upload", StringComparison.Ordinal))
				{
					var request = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
					var results = new JArray();
					foreach (JObject item in request["items"])
					{
						string id = (string) item["id"];
						if (Items.TryGetValue(id, out JObject current) && (long?) current["rev"] != (long?) item["rev"])
						{
							results.Add(new JObject { ["id"] = id, ["conflict"] = current });
						}
						else
						{
							item["rev"] = ++m_revision;
							Items[id] = item;
							results.Add(new JObject { ["id"] = id, ["rev"] = m_revision });
						}
					}
					response = new JObject { ["serverId"] = "server1", ["results"] = results };
				}
				else
				{
					long since = long.TryParse(context.Request.QueryString["since"], out long value) ? value : 0;
					response = new JObject
					{
						["serverId"] = "server1",
						["milestone"] = m_revision.ToString(),
						["items"] = new JArray(Items.Values.Where(x => (long) x["rev"] > since)),
					};
				}
			}
			byte[] body = Encoding.UTF8.GetBytes(response.ToString());
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		readonly LoopbackServer m_server;
		long m_revision;
	}
}
