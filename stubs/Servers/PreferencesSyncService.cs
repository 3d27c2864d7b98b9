// Part of the stand-in servers (stubs/Servers), standing in for the preferences sync web service: the JSON item-sync
// protocol that stubs/Lorvinix.Sync's JsonSyncService speaks (documented at the top of its file), over one user's
// preference items in memory:
//   POST {root}/upload    {"clientId", "items"} -> {"serverId", "results": [{"id", "rev"} | {"id", "conflict"} | {"id", "error"}]}
//   GET  {root}/download?clientId=&since=      -> {"serverId", "milestone", "items"}
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Servers
{
	static class PreferencesSyncService
	{
		/// <summary>
		/// The response to a request for the path under the service's root, or null if the path is not one of its.
		/// </summary>
		public static async Task<HttpResponseMessage> TryHandleAsync(HttpRequestMessage request, string path, UserData user)
		{
			var store = user.Preferences;
			if (path == "/upload" && request.Method == HttpMethod.Post)
			{
				var body = await HttpMessages.TryReadJsonAsync(request).ConfigureAwait(false);
				if (body == null || !(body["items"] is JArray items) || items.Any(x => !(x is JObject)))
					return HttpMessages.BadRequest("The body must be {\"clientId\": ..., \"items\": [...]}.");
				var outcomes = store.Apply((string) body["clientId"], items.Cast<JObject>().ToList());
				var results = new JArray(outcomes.Select(x =>
				{
					var result = new JObject { ["id"] = x.Id };
					if (x.Revision != null)
						result["rev"] = x.Revision.Value;
					else if (x.Current != null)
						result["conflict"] = x.Current.DeepClone();
					else
						result["error"] = x.Error;
					return result;
				}));
				return HttpMessages.Json(HttpStatusCode.OK, new JObject { ["serverId"] = store.ServerId, ["results"] = results });
			}
			if (path == "/download" && request.Method == HttpMethod.Get)
			{
				HttpMessages.GetQuery(request).TryGetValue("since", out string since);
				var changes = store.GetChanges(since);
				return HttpMessages.Json(HttpStatusCode.OK, new JObject
				{
					["serverId"] = store.ServerId,
					["milestone"] = changes.Milestone,
					["items"] = new JArray(changes.Items.Select(x => x.DeepClone())),
				});
			}
			return null;
		}
	}
}
