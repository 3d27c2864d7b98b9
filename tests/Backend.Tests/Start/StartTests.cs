/*
 * Drives the backend through StartHost's AppHost the way the host would: each test sends JSON
 * requests by api and method name and inspects the parsed response, either its value or its error
 * object. xUnit builds a new instance for each test, so the field initializer gives each test its
 * own StartHost, and Dispose tears it down. Signing in through CoursesAppApi.initializeUser
 * registers the per-user apis such as NotesApi, and an empty initializeUser request signs out.
 * Some tests also read the host's printed output, or subscribe to CallbackReceived, to check what
 * reached the host and in what order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.Start
{
	public sealed class StartTests : IDisposable
	{
		[Fact]
		public async Task NotesApiIsUnregisteredUntilSignIn()
		{
			// Any id serves here. Before sign-in the call fails on the unregistered api, and after
			// it the same id matches no note, so it yields a per-id NotFound.
			const string getNotes = "{\"ids\":[\"0123456789abcdef0123456789abcdef\"]}";
			var before = await m_host.CallAsync("NotesApi", "getNotes", getNotes);
			// An unregistered api is reported as a top-level error, not as a result inside value.
			Assert.Equal("InvalidRequest", (string) before["error"]["code"]);
			Assert.Contains("unregistered api NotesApi", (string) before["error"]["message"]);

			await SignInAsync(1);
			var after = await m_host.CallAsync("NotesApi", "getNotes", getNotes);
			// Once the user is signed in, getNotes answers with one result per requested id, and
			// each result carries its own error while the call as a whole succeeds.
			Assert.Equal("NotFound", (string) after["value"]["results"].Single()["error"]["code"]);
		}

		[Fact]
		public async Task SigningOutUnregistersTheUsersApis()
		{
			await SignInAsync(1);

			// An empty initializeUser request signs the current user out, and it must succeed for
			// the check below to mean anything.
			var signedOut = await m_host.CallAsync("CoursesAppApi", "initializeUser", "{}");
			Assert.True(signedOut["error"] == null, signedOut.ToString());
			var notes = await m_host.CallAsync("NotesApi", "getNotes", "{\"ids\":[\"0123456789abcdef0123456789abcdef\"]}");
			// After sign-out, NotesApi gives the same unregistered-api error as before the first
			// sign-in.
			Assert.Contains("unregistered api NotesApi", (string) notes["error"]["message"]);
		}

		[Fact]
		public async Task AnotherUserSeesNoneOfTheFirstUsersNotes()
		{
			await SignInAsync(1);
			var created = await CreateNoteAsync("{\"reference\":{\"raw\":\"bible+kjv.43.3.16\"}}");

			// User 2 is signed in directly, with no sign-out in between, and gets the user-2
			// database folder instead of user-1.
			await SignInAsync(2);
			var found = await m_host.CallAsync("NotesApi", "getNotes", "{\"ids\":[\"" + created + "\"]}");
			Assert.Equal("NotFound", (string) found["value"]["results"].Single()["error"]["code"]);

			// Signing user 1 back in reopens their folder, so the note reappears: it was hidden
			// from user 2, not lost.
			await SignInAsync(1);
			found = await m_host.CallAsync("NotesApi", "getNotes", "{\"ids\":[\"" + created + "\"]}");
			Assert.Equal(created, (string) found["value"]["results"].Single()["value"]["id"]);
		}

		[Fact]
		public async Task SignInWaitsForThePreviousUsersCallsInFlight()
		{
			await SignInAsync(1);
			// This call is not awaited, so the one-second delay is still running when user 2 signs
			// in.
			var delay = m_host.CallAsync("DeveloperApi", "delay", "{\"milliseconds\":1000}");

			await SignInAsync(2);

			// Each response line is split on spaces and words two and three are kept, so "response
			// DeveloperApi delay ..." becomes "DeveloperApi delay", in printed order.
			var responses = m_host.Output.Where(x => x.StartsWith("response ", StringComparison.Ordinal)).Select(x => string.Join(" ", x.Split(' ').Skip(1).Take(2))).ToList();
			// The delay's response must come before the second sign-in's response, which shows
			// that initializeUser finished only after the previous user's call in flight had.
			Assert.Equal(new[] { "CoursesAppApi initializeUser", "DeveloperApi delay", "CoursesAppApi initializeUser" }, responses);
			// The delay still completes normally after the user switch.
			Assert.Null((await delay)["error"]);
			// DeveloperApi still answers for user 2.
			Assert.Null((await m_host.CallAsync("DeveloperApi", "delay", "{\"milliseconds\":1}"))["error"]);
		}

		[Fact]
		public async Task CrashInManagedCodeReachesTheHostAsItsException()
		{
			// The managed exception reaches the caller of SendAsync as the same exception type
			// with its message, not as an error response.
			var exception = await Assert.ThrowsAsync<NotImplementedException>(() => m_host.CallAsync("CoursesAppApi", "crashInManagedCode", "{\"message\":\"test crash\"}"));
			Assert.Equal("test crash", exception.Message);
		}

		[Fact]
		public async Task NoteWithBadRichTextFailsAloneInItsBatch()
		{
			await SignInAsync(1);

			// The first note's rich text is not XML and the second's is, and both are sent in one
			// createNotes batch.
			var response = await m_host.CallAsync("NotesApi", "createNotes", "{\"notes\":[{\"content\":{\"richText\":\"not xml\"}},{\"content\":{\"richText\":\"<RichText><Paragraph><Run>kept</Run></Paragraph></RichText>\"}}]}");

			var results = response["value"]["results"];
			// Results keep the order of the request: index 0 fails on its own, while index 1 is
			// created with its rich text unchanged.
			Assert.NotNull(results[0]["error"]);
			Assert.Equal("<RichText><Paragraph><Run>kept</Run></Paragraph></RichText>", (string) results[1]["value"]["content"]["richText"]);
		}

		[Fact]
		public async Task UpdateNoteAnchorsReachesTheHostAsNoteAnchorsUpgraded()
		{
			await SignInAsync(1);
			// John 1:1 in the book's older version, which had no heading: it starts 6 characters later now
			var created = await CreateNoteAsync("{\"textRange\":{\"resourceId\":\"" + StartHost.SampleId + "\",\"version\":\"2025-01-01T00:00:00Z\",\"offset\":0,\"length\":80}}", ",\"style\":{\"indicator\":\"box\",\"color\":\"blue\",\"highlight\":\"underline\"}");
			// RunContinuationsAsynchronously keeps the awaiting test from running inline on the
			// thread that raises the callback.
			var upgraded = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			// The handler is subscribed before the update is requested, so a callback raised
			// during the call is not missed.
			m_host.Host.CallbackReceived += (api, method, request) =>
			{
				if (api == "CoursesCallbacksApi" && method == "noteAnchorsUpgraded")
					upgraded.TrySetResult(request);
			};

			// Only the call itself is checked here; the upgrade is confirmed separately by the
			// callback, which is waited for below.
			Assert.Null((await m_host.CallAsync("CoursesAppServicesApi", "updateNoteAnchors", null))["error"]);
			// WhenAny returns whichever task finishes first. If the 30-second delay wins, the
			// callback never came and the assertion fails.
			Assert.Same(upgraded.Task, await Task.WhenAny(upgraded.Task, Task.Delay(TimeSpan.FromSeconds(30))));

			// the note's anchor is now indexed where John 1:1 stands in the current version
			var markup = await m_host.CallAsync("MarkupApi", "generateNotesMarkup", "{\"resourceId\":\"" + StartHost.SampleId + "\",\"resourceVersion\":\"2026-01-01T00:00:00Z\",\"textRanges\":[{\"offset\":0,\"length\":200,\"identifiers\":[\"WebNotes\"]}]}");
			// The markup value is itself a JSON string, so it is parsed again, and exactly one
			// text range, one markup and one range are expected.
			var range = JObject.Parse((string) markup["value"]["markup"])["markupTextRanges"].Single()["markupsAndIds"].Single()["ranges"].Single();
			// The old range 0 to 80, moved by the 6-character shift, gives 6 to 86 in the current
			// version, identified by the note's id.
			Assert.Equal((6, 86, "WebNote:" + created), ((int) range["start"], (int) range["end"], (string) range["rangeIdentifier"]));
		}

		[Fact]
		public async Task SignedInUsersApisAnswer()
		{
			// One simple call to each api that sign-in registers for a user.
			await SignInAsync(1);

			var learning = await m_host.CallAsync("LearningApi", "getOverviewPlanInfos");
			// planInfos may be absent for a new user, and the empty-array fallback makes absence
			// count as empty.
			Assert.Empty(learning["value"]["planInfos"] ?? new JArray());
			var dataTypes = await m_host.CallAsync("DataTypesApi", "parseReferences", "{\"text\":\"John 3:16\",\"dataType\":{\"name\":\"bible+kjv\"},\"kind\":\"single\"}");
			Assert.Equal("bible+kjv.43.3.16", (string) dataTypes["value"]["items"].Single()["reference"]["raw"]);
			// Offset 220 must fall in the milestone of the same verse that parseReferences
			// returned above.
			var resources = await m_host.CallAsync("ResourcesApi", "getMilestonesAtOffset", "{\"resourceId\":\"" + StartHost.SampleId + "\",\"indexedOffset\":220}");
			Assert.Equal("bible+kjv.43.3.16", (string) resources["value"]["milestones"].Single()["references"].Single());
			var preferences = await m_host.CallAsync("PreferencesApi", "getResourceToggleStates", "{\"resourceId\":\"" + StartHost.SampleId + "\",\"toggleIds\":[\"intro\"]}");
			Assert.Equal("intro", (string) preferences["value"]["states"].Single()["toggleId"]);
			var markup = await m_host.CallAsync("MarkupApi", "generateNotesMarkup", "{\"resourceId\":\"" + StartHost.SampleId + "\",\"resourceVersion\":\"2026-01-01T00:00:00Z\",\"textRanges\":[{\"offset\":214,\"length\":250,\"identifiers\":[\"WebNotes\"]}]}");
			// Only checks that some markup string is produced; its content is not examined.
			Assert.NotNull((string) markup["value"]["markup"]);
		}

		public void Dispose() => m_host.Dispose();

		private async Task SignInAsync(int userId)
		{
			var response = await m_host.SignInAsync(userId);
			// Sign-in must succeed; if it does not, the full response becomes the failure message.
			Assert.True(response["error"] == null, response.ToString());
		}

		private async Task<string> CreateNoteAsync(string anchorJson, string moreJson = "")
		{
			// anchorJson fills the anchors array, and moreJson is appended after content inside
			// the note object, so a non-empty moreJson must begin with a comma.
			var response = await m_host.CallAsync("NotesApi", "createNotes", "{\"notes\":[{\"anchors\":[" + anchorJson + "],\"content\":{\"richText\":\"<RichText><Paragraph><Run>note</Run></Paragraph></RichText>\"}" + moreJson + "}]}");
			// Exactly one note was sent, so exactly one result is expected, and its value carries
			// the new id.
			var result = response["value"]["results"].Single();
			Assert.True(result["error"] == null, result.ToString());
			return (string) result["value"]["id"];
		}

		readonly StartHost m_host = new StartHost();
	}
}
