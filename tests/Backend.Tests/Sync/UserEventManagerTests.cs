/*
 * Runs UserEventManager against a LoopbackServer that returns a revision for each event name and
 * answers 304 when If-None-Match equals its ETag. It then checks which events each Update reports
 * as changed, and that every update is also raised through Updated.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Backend.Tests.Utility;
using Libronix.Utility.Net;
using Lorvinix.UserEvents.Client;
using Lorvinix.UserEvents.Manager;
using Xunit;

namespace Backend.Tests.Sync
{
	public class UserEventManagerTests
	{
		[Fact]
		public void UpdateReportsChangedEventsOnly()
		{
			string revision = "0f8fad5bd9cb469fa16570867728950e";
			// The handler reads revision when a request arrives, so reassigning it below changes
			// the next response and its ETag.
			using var server = new LoopbackServer(context =>
			{
				string eTag = "\"" + revision + "\"";
				if (context.Request.Headers["If-None-Match"] == eTag)
				{
					// The client already holds this ETag, so no body is sent.
					context.Response.StatusCode = 304;
					return;
				}
				context.Response.Headers["ETag"] = eTag;
				byte[] body = Encoding.UTF8.GetBytes("{\"events\":{\"Notes\":{\"revision\":\"" + revision + "\"},\"Preferences\":{\"revision\":\"7c9e6679742540de944be07fc1f90ae7\"}}}");
				context.Response.OutputStream.Write(body, 0, body.Length);
			});
			using var folder = new TestFolder();
			var client = new UserEventServiceClient(server.BaseUri, new UserEventServiceClientSettings { RequestSettings = new WebServiceRequestSettings { UserAgent = "tests" } });
			using var manager = new UserEventManager(folder.Path, client);
			var reported = new List<UserEventManagerUpdate>();
			manager.Updated += (sender, e) => reported.Add(e.Value);

			// First update: both events are new.
			var first = manager.Update();
			// Second update: the ETag matches, so the server answers 304 and nothing changes.
			var second = manager.Update();
			revision = "16fd2706895846d5b4a5d9ff6c2b4d3a";
			// Third update: only the Notes revision moved, and Preferences keeps its value.
			var third = manager.Update();

			Assert.Equal(new[] { "Notes", "Preferences" }, first.ChangedEvents);
			Assert.True(second.Succeeded);
			Assert.Empty(second.ChangedEvents);
			Assert.Equal(new[] { "Notes" }, third.ChangedEvents);
			Assert.Equal(new[] { first, second, third }, reported);
			// The stored Notes revision is the newest one, parsed as a Guid.
			Assert.Equal(new Guid(revision), manager.GetEventRevision("Notes"));
		}
	}
}
