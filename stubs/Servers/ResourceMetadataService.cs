// Part of the stand-in servers (stubs/Servers), standing in for the custom resource metadata web service that Lorvinix.Documents.CustomResourceMetadata.Client's
// CustomResourceMetadataClient talks to: one user's rating, tags and custom title, abbreviation and series of
// library resources, in memory. A resource id comes in the path with ':' sent as '$'.
//   GET {root}/metadata?limit=&offset=  -> {"resources": [...], "total": n}
//   GET {root}/metadata/{id}            -> the resource's metadata, or 404
//   PUT {root}/metadata/{id}            {"rating", "tags", "title", "abbrev", "series"} -> 204
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Servers
{
	static class ResourceMetadataService
	{
		public static async Task<HttpResponseMessage> TryHandleAsync(HttpRequestMessage request, string path, UserData user)
		{
			var metadata = user.ResourceMetadata;
			if (path == "/metadata" && request.Method == HttpMethod.Get)
			{
				var query = HttpMessages.GetQuery(request);
				int offset = query.TryGetValue("offset", out string offsetText) && int.TryParse(offsetText, NumberStyles.None, CultureInfo.InvariantCulture, out int value) ? value : 0;
				lock (metadata)
				{
					int limit = query.TryGetValue("limit", out string limitText) && int.TryParse(limitText, NumberStyles.None, CultureInfo.InvariantCulture, out value) ? value : metadata.Count;
					var resources = metadata.OrderBy(x => x.Key, System.StringComparer.Ordinal).Skip(offset).Take(limit).Select(x => x.Value.DeepClone());
					return HttpMessages.Json(HttpStatusCode.OK, new JObject { ["resources"] = new JArray(resources), ["total"] = metadata.Count });
				}
			}
			if (!path.StartsWith("/metadata/", System.StringComparison.Ordinal) || path.IndexOf('/', 10) != -1)
				return null;
			string resourceId = System.Uri.UnescapeDataString(path.Substring(10)).Replace('$', ':');
			if (request.Method == HttpMethod.Get)
			{
				lock (metadata)
					return metadata.TryGetValue(resourceId, out var item) ? HttpMessages.Json(HttpStatusCode.OK, item) : new HttpResponseMessage(HttpStatusCode.NotFound);
			}
			if (request.Method == HttpMethod.Put)
			{
				var body = await HttpMessages.TryReadJsonAsync(request).ConfigureAwait(false);
				if (body == null)
					return HttpMessages.BadRequest("The body must be a JSON object.");
				var item = new JObject { ["id"] = resourceId, ["userId"] = user.User.UserId.ToString(CultureInfo.InvariantCulture) };
				foreach (string name in new[] { "rating", "tags", "title", "abbrev", "series" })
				{
					if (body[name] != null && body[name].Type != JTokenType.Null)
						item[name] = body[name];
				}
				lock (metadata)
					metadata[resourceId] = item;
				return new HttpResponseMessage(HttpStatusCode.NoContent);
			}
			return null;
		}
	}
}
