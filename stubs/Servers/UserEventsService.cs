// Part of the stand-in servers (stubs/Servers), standing in for the user events web service that Lorvinix.UserEvents.Client's
// UserEventServiceClient talks to (the servers refuse a request without valid credentials with 401 before it gets here):
//   GET  {root}/events  -> 200 {"events": {"<name>": {"revision": "<guid, no dashes>"}}} with an ETag;
//                          304 when If-None-Match is that ETag
//   POST {root}/raise   {"events": ["<name>", ...]} -> 204, each named event takes a new revision
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Servers
{
	static class UserEventsService
	{
		public static async Task<HttpResponseMessage> TryHandleAsync(HttpRequestMessage request, string path, UserData user)
		{
			if (path == "/events" && request.Method == HttpMethod.Get)
			{
				var (revisions, eTag) = user.Events.Get();
				HttpResponseMessage response;
				if (request.Headers.TryGetValues("If-None-Match", out var ifNoneMatch) && ifNoneMatch.Contains(eTag))
				{
					response = new HttpResponseMessage(HttpStatusCode.NotModified);
				}
				else
				{
					var events = new JObject();
					foreach (var revision in revisions.OrderBy(x => x.Key))
						events[revision.Key] = new JObject { ["revision"] = revision.Value.ToString("N") };
					response = HttpMessages.Json(HttpStatusCode.OK, new JObject { ["events"] = events });
				}
				response.Headers.TryAddWithoutValidation("ETag", eTag);
				return response;
			}
			if (path == "/raise" && request.Method == HttpMethod.Post)
			{
				var body = await HttpMessages.TryReadJsonAsync(request).ConfigureAwait(false);
				if (body == null || !(body["events"] is JArray names) || names.Any(x => x.Type != JTokenType.String))
					return HttpMessages.BadRequest("The body must be {\"events\": [\"<name>\", ...]}.");
				user.Events.Raise(names.Select(x => (string) x));
				return new HttpResponseMessage(HttpStatusCode.NoContent);
			}
			return null;
		}
	}
}
