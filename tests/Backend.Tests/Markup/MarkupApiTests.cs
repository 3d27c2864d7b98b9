/*
 * Tests the markup API through the shared JSON entry point, reading each reply from the onSuccess
 * callback. The first test builds a full notes stack in a test folder: a copy of a sample book,
 * callbacks that answer every resource lookup with that book, a SQLite notes database and a client
 * notes API. It stores a highlight on a text range and a note on a verse reference, updates their
 * anchors, then asks for markup over both verses. The second test checks the error for an unknown
 * identifier, and the third reads a built-in style from an assembly reloaded under another
 * culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;
using Backend.Tests.Sync;
using Microsoft.Data.Sqlite;
using NativeEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.Api;
using Shared.Api.Resources;
using TalsaRex.v1;
using Torbevex.Data;
using Torbevex.MarkupApi.v1;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Markup
{
	public class MarkupApiTests
	{
		/// <summary>
		/// In the sample book John 3:16 is [214, 356) and 3:17 is [356, 464).
		/// </summary>
		[Fact]
		public async Task NotesMarkupForARangeHoldingATextRangeNoteAndAVerseNote()
		{
			using var folder = new TestFolder();
			File.WriteAllText(Path.Combine(folder.Path, "sample.book"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SampleBooks", "sample-kjv.book")));
			var native = new XamarinApiNative(new BookFileEngine());
			native.Initialize(folder.Path);
			CoursesCallbacksApi callbacks = null;
			// The variable is declared before assignment so the handler can resolve through the
			// same instance; every callback gets the same resource id and path, whatever it asked.
			callbacks = new CoursesCallbacksApi(dto => Task.Run(() =>
			{
				var request = JObject.Parse(dto.Request);
				string result = "{\"value\":{\"resourceId\":\"LLS:SAMPLEKJV\",\"resourcePath\":" + JsonConvert.ToString(Path.Combine(folder.Path, "sample.book")) + "}}";
				return callbacks.ResolveCallbackAsync((long) request["token"], result);
			}));
			using var _ = callbacks;
			var resourceManager = new ResourceManager(callbacks, native);
			// The service is built by reflection because its constructor is not public.
			var digitalLibrary = (INotesDigitalLibraryService) Activator.CreateInstance(typeof(NotesDigitalLibraryService), BindingFlags.Instance | BindingFlags.NonPublic, null,
				new object[] { new ResourcesApi(resourceManager, native), resourceManager }, null);
			string databasePath = Path.Combine(folder.Path, "Notes.db");
			// Pooling is off, so disposing a connector closes its connection instead of keeping it
			// in a pool.
			DbConnector OpenConnector() => new DbConnector(new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath, Pooling = false }.ToString()));
			// The schema is created before the repository opens the database.
			using (var connector = OpenConnector())
				SqliteNotesClientRepository.CreateDatabase(connector);
			using var repository = new SqliteNotesClientRepository(new SqliteNotesClientRepositorySettings { OpenConnector = OpenConnector, UserId = 1, DigitalLibraryService = digitalLibrary });
			var notesApi = new ClientNotesApi(new ClientNotesApiSettings { Repository = repository, DigitalLibraryService = digitalLibrary, LocaleManager = new NotesApiLocaleManager("en") });
			var created = await notesApi.CreateNotesAsync(new CreateNotesRequestDto
			{
				Notes = new[]
				{
					new NoteDto
					{
						NoteKind = NoteKind.Highlight,
						Style = new NoteStyleDto { Indicator = NoteIndicator.Hidden, Color = NoteColor.Yellow, Highlight = NoteHighlight.Highlight },
						Anchors = new[] { new NoteAnchorDto { TextRange = new NoteAnchorTextRangeDto { ResourceId = "LLS:SAMPLEKJV", Version = "2026-01-01T00:00:00Z", Offset = 220, Length = 30 } } },
					},
					new NoteDto
					{
						NoteKind = NoteKind.Note,
						Style = new NoteStyleDto { Indicator = NoteIndicator.Box, Color = NoteColor.Blue, Highlight = NoteHighlight.Underline },
						Anchors = new[] { new NoteAnchorDto { Reference = new NoteAnchorReferenceDto { Raw = "bible+kjv.43.3.17" } } },
					},
				},
			}, CancellationToken.None);
			var ids = created.Value.Results.Select(x => x.Value.Id).ToList();
			// Resources and anchors are updated before markup is requested; the assertions below
			// expect the verse reference to end up as the offsets [356, 464).
			await notesApi.UpdateCurrentResourcesAsync(CancellationToken.None);
			await notesApi.UpdateAnchorsAsync(new UpdateAnchorsSettings(), CancellationToken.None);
			var api = new SharedXamarinApi();
			api.RegisterApi(new MarkupApiCaller(new Lazy<IMarkupApi>(() => new MarkupApi(notesApi))));

			string response = null;
			// Offset 214 with length 250 covers [214, 464), which spans both verses.
			await api.HandleRequestAsync("MarkupApi", "generateNotesMarkup",
				"{\"resourceId\":\"LLS:SAMPLEKJV\",\"resourceVersion\":\"2026-01-01T00:00:00Z\",\"textRanges\":[{\"offset\":214,\"length\":250,\"identifiers\":[\"WebNotes\",\"WebHighlights\"]}]}",
				onSuccess: json => response = json);

			// The markup arrives as a JSON string inside the value, so it is parsed a second time.
			var textRange = JObject.Parse((string) JObject.Parse(response)["value"]["markup"])["markupTextRanges"].Single();
			var byKind = textRange["markupsAndIds"].ToDictionary(x => (string) x["identifier"]);
			var highlight = byKind["WebHighlights"];
			// The highlight's end is 220 + 30 = 250, and its range identifier is the kind prefix
			// plus the note id.
			Assert.Equal((220, 250, "WebHighlight:" + ids[0]), ((int) highlight["ranges"][0]["start"], (int) highlight["ranges"][0]["end"], (string) highlight["ranges"][0]["rangeIdentifier"]));
			Assert.Equal("{\"type\":\"text-effect\",\"textEffect\":{\"type\":\"text-effect\",\"effect\":\"highlight\",\"color\":\"4CFFD03F\",\"cornerRadius\":0.0}}", highlight["markups"].Single().ToString(Formatting.None));
			var note = byKind["WebNotes"];
			// The note spans the whole of 3:17.
			Assert.Equal((356, 464, "WebNote:" + ids[1]), ((int) note["ranges"][0]["start"], (int) note["ranges"][0]["end"], (string) note["ranges"][0]["rangeIdentifier"]));
			Assert.Equal(new[] { "text-insert", "border-markup", "markup-group", "markup-group", "markup-group" }, note["markups"].Select(x => (string) x["type"]));
			Assert.Equal("{\"color\":\"ff1e91d6\",\"style\":\"normal\",\"thickness\":1.0}", note["pens"].Single().ToString(Formatting.None));
		}

		[Fact]
		public async Task IdentifierOtherThanWebNotesOrWebHighlightsIsAnInvalidRequest()
		{
			var api = new SharedXamarinApi();
			// No notes API is given, and the test expects the error reply regardless.
			api.RegisterApi(new MarkupApiCaller(new Lazy<IMarkupApi>(() => new MarkupApi(null))));

			string response = null;
			await api.HandleRequestAsync("MarkupApi", "generateNotesMarkup",
				"{\"resourceId\":\"LLS:SAMPLEKJV\",\"resourceVersion\":\"2026-01-01T00:00:00Z\",\"textRanges\":[{\"offset\":0,\"length\":5,\"identifiers\":[\"WebNotes\",\"Bookmarks\"]}]}",
				onSuccess: json => response = json);

			// The error reply also comes through onSuccess.
			Assert.Equal("{\"error\":{\"code\":\"InvalidRequest\",\"message\":\"Unknown note kind\"}}", response);
		}

		/// <summary>
		/// A built-in "...Foreground" style keeps its colour under any culture: the negative ARGB number its XML is given when
		/// the type initializes reads back the same where the minus sign is not '-' (sv-SE: U+2212). The markup assembly is
		/// loaded afresh so that its built-in table is made under that culture.
		/// </summary>
		[Fact]
		public void BuiltInForegroundStyleIsReadUnderACultureWithAnotherMinusSign()
		{
			var culture = CultureInfo.CurrentCulture;
			// The context is collectible (true), so it can be unloaded in finally.
			var context = new AssemblyLoadContext("markup-sv-SE", true);
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
				// Loading the same file into the new context gives separate types, whose static
				// state is built again under sv-SE.
				var assembly = context.LoadFromAssemblyPath(typeof(MarkupData).Assembly.Location);
				var markupDataType = assembly.GetType(typeof(MarkupData).FullName);
				// The array uses the reloaded MarkupData type, which the reloaded utility method
				// expects.
				var markups = Array.CreateInstance(markupDataType, 1);
				markups.SetValue(Activator.CreateInstance(markupDataType, new NotesMarkupDto { Offset = 0, Length = 5, NoteId = "1" }, NoteKind.Highlight,
					new NoteStyleDto { Highlight = NoteHighlight.Custom, MarkupStyle = "BlueForeground" }), 0);
				var result = assembly.GetType(typeof(VisualFilterMarkupUtility).FullName).GetMethod(nameof(VisualFilterMarkupUtility.CreateVisualFilterMarkups))
					.Invoke(null, new object[] { markups, new[] { new NotesMarkupRangeDto { Offset = 0, Length = 5 } }, null });

				// The result is serialized as its own object graph, so property names keep their
				// declared casing.
				var markup = JObject.FromObject(result)["MarkupTextRanges"][0]["MarkupsAndIds"][0]["Markups"].Single();
				Assert.Equal("ff1e91d6", (string) markup["FontProperties"]["Color"]);
			}
			finally
			{
				// The culture is restored before the context is unloaded.
				CultureInfo.CurrentCulture = culture;
				context.Unload();
			}
		}
	}
}
