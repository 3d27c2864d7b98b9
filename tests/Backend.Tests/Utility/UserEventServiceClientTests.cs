using System.Collections.Generic;
using System.Text;
using Libronix.Utility.Net;
using Lorvinix.UserEvents.Client;
using Xunit;

namespace Backend.Tests.Utility
{
	public class UserEventServiceClientTests
	{
		[Fact]
		public void GetEventsThenNotModifiedWithETag()
		{
			var requests = new List<(string Path, string IfNoneMatch, string AuthVersion, string Authorization)>();
			using var server = new LoopbackServer(context =>
			{
				var request = context.Request;
				lock (requests)
					requests.Add((request.Url.AbsolutePath, request.Headers["If-None-Match"], request.Headers["x-lorvinix-auth-version"], request.Headers["Authorization"]));
				if (request.Headers["If-None-Match"] == "\"rev-1\"")
				{
					context.Response.StatusCode = 304;
					return;
				}
				context.Response.StatusCode = 200;
				context.Response.Headers["ETag"] = "\"rev-1\"";
				context.Response.ContentType = "application/json";
				byte[] body = Encoding.UTF8.GetBytes("{\"events\":{\"Unauthorized\":{\"revision\":\"0f8fad5bd9cb469fa16570867728950e\"}}}");
				context.Response.OutputStream.Write(body, 0, body.Length);
			});

			var client = new UserEventServiceClient(server.BaseUri, new UserEventServiceClientSettings { RequestSettings = new WebServiceRequestSettings { UserAgent = "tests" } }, "OAuth x=\"y\"");

			var first = client.GetEventsAsync().GetAwaiter().GetResult();
			Assert.False(first.NotModified);
			Assert.Equal("\"rev-1\"", first.ETag);
			Assert.Equal(new System.Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), first.OK.Events["Unauthorized"].Revision);

			var second = client.GetEvents(first.ETag);
			Assert.True(second.NotModified);
			Assert.Null(second.OK);

			Assert.Equal(new[] { ("/events", (string) null, "1.0", "OAuth x=\"y\""), ("/events", "\"rev-1\"", "1.0", "OAuth x=\"y\"") }, requests);
		}

		[Fact]
		public void UnauthorizedIsAFlagAndAnUnmappedStatusThrows()
		{
			int status = 401;
			using var server = new LoopbackServer(context => context.Response.StatusCode = status);
			var client = new UserEventServiceClient(server.BaseUri, new UserEventServiceClientSettings());

			Assert.True(client.GetEvents().Unauthorized);

			status = 500;
			var ex = Assert.Throws<WebServiceException>(() => client.GetEvents());
			Assert.Equal(System.Net.HttpStatusCode.InternalServerError, ex.StatusCode);
		}
	}
}
