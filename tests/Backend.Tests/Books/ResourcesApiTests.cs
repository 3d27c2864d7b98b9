/*
 * Each test gets a fresh BooksHost, since xUnit makes a new instance per test and disposes it
 * afterwards. Requests go as JSON through CallResourcesAsync, and the test reads either "value" or
 * "error" from the answer. Some tests also check AskedFor, which holds the resource ids the back
 * end asked the host for through getPathForResource callbacks. The offsets used below come from
 * the sample book's layout given above.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.Books
{
	/// <summary>
	/// ResourcesApi through its caller, with JSON as the host sends it, on the sample book (John 1:1-3 and 3:16-17,
	/// KJV; article JHN.1 is [0, 208) with the verses from 6, JHN.3 is [208, 464) with 3:16 at [214, 356)).
	/// </summary>
	public sealed class ResourcesApiTests : IDisposable
	{
		/// <summary>
		/// The range [80, 87) covers offsets 80 to 86. Offset 86 is the first character of 1:2, so
		/// both 1:1 and 1:2 come back. Distinct is used because the back end may ask for the same
		/// book more than once; it must ask for no other book.
		/// </summary>
		[Fact]
		public async Task MilestonesInRangeIncludeTheVerseStartingAtTheRangesLastCharacter()
		{
			// [80, 87) is the end of John 1:1 [6, 86) and the first character of 1:2 [86, 126).
			var response = await m_host.CallResourcesAsync("getMilestonesInRange", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"indexedOffset\":80,\"indexedLength\":7}");

			Assert.Equal(new[] { "bible+kjv.43.1.1", "bible+kjv.43.1.2" }, response["value"]["milestones"].Select(x => (string) x["references"][0]));
			Assert.Equal(new[] { SampleBookId }, m_host.AskedFor.Distinct());
		}

		/// <summary>
		/// The range [0, 220) ends at 219, which is inside 3:16 [214, 356). The heading [0, 6) adds
		/// no milestone, and the heading gap [208, 214) does not stop the walk, so 1:1, 1:2, 1:3
		/// and then 3:16 come back in that order.
		/// </summary>
		[Fact]
		public async Task MilestonesInRangeGoOnAfterAGap()
		{
			// [0, 220) starts in John 1's heading [0, 6) and crosses the gap of John 3's heading [208, 214).
			var response = await m_host.CallResourcesAsync("getMilestonesInRange", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"indexedOffset\":0,\"indexedLength\":220}");

			Assert.Equal(new[] { "bible+kjv.43.1.1", "bible+kjv.43.1.2", "bible+kjv.43.1.3", "bible+kjv.43.3.16" }, response["value"]["milestones"].Select(x => (string) x["references"][0]));
		}

		[Fact]
		public async Task MilestonesAtOffset()
		{
			// Offset 220 falls inside 3:16 [214, 356), so exactly one milestone comes back. Its
			// indexedLength of 142 is 356 - 214.
			var response = await m_host.CallResourcesAsync("getMilestonesAtOffset", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"indexedOffset\":220}");

			var milestone = Assert.Single(response["value"]["milestones"]);
			// The comparison is on compact JSON, so it also fixes the field order and requires
			// headwords to be an empty array.
			Assert.Equal("{\"kind\":\"Reference\",\"indexedOffset\":214,\"indexedLength\":142,\"references\":[\"bible+kjv.43.3.16\"],\"headwords\":[],\"dataType\":\"bible+kjv\"}",
				milestone.ToString(Newtonsoft.Json.Formatting.None));
		}

		[Fact]
		public async Task MilestonesAtOffsetWithoutResourceIdFail()
		{
			// Without a resourceId the call fails as InvalidRequest, so the answer has "error"
			// rather than "value".
			var response = await m_host.CallResourcesAsync("getMilestonesAtOffset", "{\"indexedOffset\":220}");

			Assert.Equal("InvalidRequest", (string) response["error"]["code"]);
		}

		[Fact]
		public async Task IntersectingMilestonesForAReferenceOfAnotherBibleDataType()
		{
			// The reference uses the "bible" data type, not the book's "bible+kjv", and it still
			// matches. Its single milestone starts at 356, which is where 3:16 [214, 356) ends.
			var response = await m_host.CallResourcesAsync("getIntersectingMilestonesForReference", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"rawReference\":\"bible.43.3.17\"}");

			var milestone = Assert.Single(response["value"]["milestones"]);
			Assert.Equal(356, (int) milestone["indexedOffset"]);
		}

		[Fact]
		public async Task MilestonesOfABookWhoseIndexCantBeOpenedAreNotAnotherBooksMilestones()
		{
			// The second book is the sample text with its book id replaced, so its offsets match
			// the sample's.
			string path = m_host.AddBook("LLS:OTHER", File.ReadAllText(m_host.SamplePath).Replace("book LLS:SAMPLEKJV", "book LLS:OTHER"));
			// An unreadable index file is put beside the new book. Its write time is set a minute
			// ahead, so it is newer than the book file just written.
			File.WriteAllText(path + ".milestones.db", "left by another engine");
			File.SetLastWriteTimeUtc(path + ".milestones.db", DateTime.UtcNow.AddMinutes(1));
			// The sample book is queried first, so its milestones are already loaded when
			// LLS:OTHER is asked for.
			await m_host.CallResourcesAsync("getMilestonesAtOffset", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"indexedOffset\":220}");

			var response = await m_host.CallResourcesAsync("getMilestonesAtOffset", "{\"resourceId\":\"LLS:OTHER\",\"indexedOffset\":220}");

			// Milestones must be null rather than the sample's 3:16 milestone at the same offset.
			Assert.Null(response["value"]["milestones"]);
		}

		[Fact]
		public async Task SavedTextRangeOfAnOlderVersionIsLoaded()
		{
			// The 2025 version had no "John 1" heading, so its offsets are 6 lower.
			var response = await m_host.CallResourcesAsync("loadTextRange", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"savedTextRange\":\"res/LLS:SAMPLEKJV/2025-01-01T00:00:00Z/0?len=16\"}");

			// Offset 0 in the saved version maps to 6 now, and the length of 16 is kept. The range
			// therefore starts at John 1:1.
			Assert.Equal("{\"indexedOffset\":6,\"indexedLength\":16}", response["value"]["textRange"].ToString(Newtonsoft.Json.Formatting.None));
		}

		[Fact]
		public async Task SavedPositionIsLoaded()
		{
			// JHN.3 starts at 208, so "#12" gives 208 + 12 = 220. The answer is a position at 220
			// with a zero-length text range.
			var response = await m_host.CallResourcesAsync("loadResourcePosition", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"savedPosition\":\"JHN.3#12\"}");

			Assert.Equal("{\"indexedOffset\":220,\"textRange\":{\"indexedOffset\":220,\"indexedLength\":0}}", response["value"]["position"].ToString(Newtonsoft.Json.Formatting.None));
		}

		[Fact]
		public async Task SavedPositionOfAnUnknownVersionIsFoundByItsContextInItsArticle()
		{
			// "For God so loved" now starts at 6 in JHN.3 [208, 464), so "God" is at 218.
			var response = await m_host.CallResourcesAsync("loadResourcePosition", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"savedPosition\":\"Resource=LLS:SAMPLEKJV|Version=2020-01-01T00:00:00Z|Article=JHN.3|Offset=30|Context=For God so loved|OffsetInContext=4|ArticleLength=250\"}");

			// Taking the saved Offset=30 in JHN.3 at face value would give 238. The result of 218
			// shows the position was found from the context plus OffsetInContext, because the
			// saved ArticleLength of 250 is not the current 256.
			Assert.Equal(218, (int) response["value"]["position"]["indexedOffset"]);
		}

		[Fact]
		public async Task RichTextForTextRange()
		{
			// The range [208, 230) covers the "John 3" heading [208, 214) and the 16 characters
			// after 214. Each part comes back as its own paragraph.
			var response = await m_host.CallResourcesAsync("getRichTextForTextRange", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"indexedOffset\":208,\"indexedLength\":22}");

			Assert.Equal("<RichText><Paragraph><Run>John 3</Run></Paragraph><Paragraph><Run>For God so loved</Run></Paragraph></RichText>", (string) response["value"]["richText"]);
		}

		[Fact]
		public async Task RichTextPastTheEndOfTheBookFails()
		{
			// Offset 1000 lies past the book's end at 464. The error message is compared exactly.
			var response = await m_host.CallResourcesAsync("getRichTextForTextRange", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"indexedOffset\":1000,\"indexedLength\":5}");

			Assert.Equal("Unable to load textrange", (string) response["error"]["message"]);
		}

		[Fact]
		public async Task PlainTextForTextRange()
		{
			// This is the same range as the rich-text test. newLinesAsSpaces joins the heading and
			// the verse with a single space.
			var response = await m_host.CallResourcesAsync("getPlainTextForTextRange", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"indexedOffset\":208,\"indexedLength\":22,\"settings\":{\"newLinesAsSpaces\":true}}");

			Assert.Equal("John 3 For God so loved", (string) response["value"]["plainText"]);
		}

		[Fact]
		public async Task RichTextToPlainText()
		{
			// No resourceId is needed here. The footnote's text is dropped, and the two paragraphs
			// are joined by "\n".
			var response = await m_host.CallResourcesAsync("richTextToPlainText", "{\"richText\":\"<RichText><Paragraph><Run>In the beginning</Run><Footnote><Run>Or: origin</Run></Footnote></Paragraph><Paragraph><Run>was the Word</Run></Paragraph></RichText>\"}");

			Assert.Equal("In the beginning\nwas the Word", (string) response["value"]["plainText"]);
		}

		[Fact]
		public async Task InputAnchorPreviewIsTheWholeParagraph()
		{
			// Offset 300 lies inside 3:16. The preview is the whole paragraph, which here runs on
			// through 3:17.
			var response = await m_host.CallResourcesAsync("getInputAnchorPreview", "{\"resourceId\":\"LLS:SAMPLEKJV\",\"inputIndexedOffset\":300}");

			Assert.Equal("For God so loved the world, that he gave his only begotten Son, that whosoever believeth in him should not perish, but have everlasting life. For God sent not his Son into the world to condemn the world; but that the world through him might be saved.",
				(string) response["value"]["plainText"]);
		}

		[Fact]
		public async Task LicensesAreLocked()
		{
			// Each commerce id reports isUnlocked false, in request order, including "ANY", which
			// names no book.
			var response = await m_host.CallResourcesAsync("checkLicenses", "{\"commerceIds\":[\"SAMPLEKJV\",\"ANY\"]}");

			Assert.Equal("[{\"commerceId\":\"SAMPLEKJV\",\"isUnlocked\":false},{\"commerceId\":\"ANY\",\"isUnlocked\":false}]", response["value"]["statuses"].ToString(Newtonsoft.Json.Formatting.None));
		}

		[Fact]
		public async Task BookTheHostCantFindIsAnInvalidRequest()
		{
			// LLS:MISSING was never added, so the host's callback answers NotFound. ResourcesApi
			// still reports InvalidRequest.
			var response = await m_host.CallResourcesAsync("loadTextRange", "{\"resourceId\":\"LLS:MISSING\",\"savedTextRange\":\"res/LLS:MISSING/2026-01-01T00:00:00Z/0?len=5\"}");

			Assert.Equal("InvalidRequest", (string) response["error"]["code"]);
			// AskedFor equals exactly this list, so the back end asked for the missing book once
			// and for nothing else.
			Assert.Equal(new[] { "LLS:MISSING" }, m_host.AskedFor);
		}

		/// <summary>
		/// Disposing the host disposes the callbacks, removes the registered APIs and deletes the
		/// book folder.
		/// </summary>
		public void Dispose() => m_host.Dispose();

		private const string SampleBookId = BooksHost.SampleId;
		private readonly BooksHost m_host = new BooksHost();
	}
}
