/*
 * Each test builds a new DataTypesApiCaller over DataTypesApiService. It sends a method name with
 * request JSON and parses the string that comes back. Single calls put failures under a top-level
 * "error". Batch calls put a per-item "value" or "error" under "results", so one bad item does not
 * fail the whole call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Shared.Api.Resources;
using Torbevex.DataTypesApi.Services;
using Torbevex.DataTypesApi.v1;
using Xunit;

namespace Backend.Tests.DataTypes
{
	/// <summary>
	/// Sends each DataTypesApi method as the host does, by name with request JSON, through
	/// DataTypesApiCaller to DataTypesApiService, and reads the JSON answer.
	/// </summary>
	public class DataTypesApiCallerTests
	{
		[Fact]
		public async Task GetDataTypeRendersTitleAndTraits()
		{
			// The abbreviatedTitle style renders "ESV". The traits are compared in the listed
			// order.
			var value = (await CallAsync("getDataType", @"{""name"":""bible+esv"",""style"":""abbreviatedTitle""}"))["value"]["dataType"];
			Assert.Equal("BibleESV", (string) value["alias"]);
			Assert.Equal("ESV", (string) value["rendered"]["text"]);
			Assert.Equal(new[] { "bible", "canParse", "ranged", "versified" }, value["traits"].Select(x => (string) x));
		}

		[Fact]
		public async Task GetDataTypeBatchAnswersEachItem()
		{
			// Items may name a data type or give an alias. The alias "bibleniv" resolves to the
			// name bible+niv, and the unknown lemma.grc fails only its own item.
			var results = (await CallAsync("getDataTypeBatch", @"{""items"":[{""name"":""bible+kjv""},{""alias"":""bibleniv""},{""name"":""lemma.grc""}],""settings"":{""renderedSettings"":{}}}"))["value"]["results"];
			Assert.Equal("King James Version", (string) results[0]["value"]["rendered"]["text"]);
			Assert.Equal("bible+niv", (string) results[1]["value"]["name"]);
			Assert.Equal("NotFound", (string) results[2]["error"]["code"]);
		}

		[Fact]
		public async Task GetDataTypeOfUnknownNameIsNotFound()
		{
			var error = (await CallAsync("getDataType", @"{""name"":""lemma.grc""}"))["error"];
			Assert.Equal("NotFound", (string) error["code"]);
		}

		[Fact]
		public async Task GetReferenceRendersRangeAndItsEnds()
		{
			// The text "Gen 1:1-3" becomes a raw range. Its rendering uses an en dash (U+2013),
			// and the range's end is given as a reference of its own.
			var reference = (await CallAsync("getReference", @"{""dataTypeName"":""bible+esv"",""text"":""Gen 1:1-3""}"))["value"]["reference"];
			Assert.Equal("bible+esv.1.1.1-1.1.3", (string) reference["raw"]);
			Assert.Equal("Genesis 1:1\u20133", (string) reference["rendered"]["text"]);
			Assert.Equal("bible+esv.1.1.3", (string) reference["range"]["end"]["raw"]);
		}

		[Fact]
		public async Task GetReferenceOfTextWithNoReferenceIsNotFound()
		{
			var error = (await CallAsync("getReference", @"{""dataTypeName"":""bible+esv"",""text"":""no reference here""}"))["error"];
			Assert.Equal("NotFound", (string) error["code"]);
		}

		[Fact]
		public async Task GetReferenceBatchRejectsARangeEndingBeforeItStarts()
		{
			// The range ends at 3:16 but starts at 3:18. The batch item fails as InvalidRequest
			// with an inner error of the same code.
			var error = (await CallAsync("getReferenceBatch", @"{""items"":[{""range"":{""start"":{""raw"":""bible+esv.43.3.18""},""end"":{""raw"":""bible+esv.43.3.16""}}}]}"))["value"]["results"][0]["error"];
			Assert.Equal("InvalidRequest", (string) error["code"]);
			Assert.Equal("InvalidRequest", (string) error["innerError"]["code"]);
		}

		[Fact]
		public async Task GetReferenceBatchOpensEachForm()
		{
			// The three items use three forms: a URI, a data type with a bible start and end
			// point, and a raw reference with an unknown data type. The settings ask for the uri
			// format, the bible field, the narrow superset and the short rendering.
			var results = (await CallAsync("getReferenceBatch", @"{""items"":[
				{""uri"":""BibleKJV:43.3.16""},
				{""dataType"":{""name"":""bible+esv""},""bible"":{""point"":{""book"":1,""chapter"":""1"",""verse"":""1""},""endPoint"":{""book"":1,""chapter"":""1"",""verse"":""3""}}},
				{""raw"":""bible+xyz.1.1.1""}],
				""settings"":{""format"":""uri"",""bibleField"":true,""narrowSupersetSettings"":{},""renderedSettings"":{""style"":""short""}}}"))["value"]["results"];
			var john = results[0]["value"];
			Assert.Equal("BibleKJV:43.3.16", (string) john["uri"]);
			Assert.Equal("Jn 3:16", (string) john["rendered"]["text"]);
			// The narrow superset of verse 3:16 is chapter 3.
			Assert.Equal("bible+kjv.43.3", (string) john["narrowSuperset"]["raw"]);
			Assert.Equal(43, (int) john["bible"]["point"]["book"]);
			Assert.Equal("3", (string) results[1]["value"]["bible"]["endPoint"]["verse"]);
			Assert.Equal("NotFound", (string) results[2]["error"]["code"]);
		}

		[Fact]
		public async Task ParseReferencesReadsAList()
		{
			var items = (await CallAsync("parseReferences", @"{""text"":""John 3:16; Gen 1:1-3, 5"",""dataType"":{""name"":""bible+esv""},""kind"":""multiple""}"))["value"]["items"];
			Assert.Equal(new[] { "bible+esv.43.3.16", "bible+esv.1.1.1-1.1.3", "bible+esv.1.1.5" }, items.Select(x => (string) x["reference"]["raw"]));
			// "John 3:16; " is 11 characters long, and so is "Gen 1:1-3, ", so the offsets are 0,
			// 11 and 22. The bare "5" takes its book and chapter from the item before it.
			Assert.Equal(new[] { 0, 11, 22 }, items.Select(x => (int) x["textOffset"]));
		}

		[Fact]
		public async Task ParseReferencesScansRunningTextAndPages()
		{
			// Scan mode finds references inside running text, and the lone "18" is read as John
			// 3:18. The limit of 2 stops the scan before "1 Cor 13", so "more" is true.
			var value = (await CallAsync("parseReferences", @"{""text"":""Read John 3:16, 18 and then 1 Cor 13."",""dataType"":{""name"":""bible+esv""},""kind"":""scan"",""limit"":2}"))["value"];
			Assert.Equal(new[] { "bible+esv.43.3.16", "bible+esv.43.3.18" }, value["items"].Select(x => (string) x["reference"]["raw"]));
			Assert.True((bool) value["more"]);
		}

		[Fact]
		public async Task CompareReferencesConvertsTheSecond()
		{
			// Firsts and seconds are paired by index, and the second is converted to the first's
			// data type. KJV 3:16 lies inside ESV John 3, so the pair intersects and is a superset
			// but is not equal. Gen 1:1-3 and 1:4 do not intersect.
			var items = (await CallAsync("compareReferences", @"{""firsts"":[{""raw"":""bible+esv.43.3""},{""raw"":""bible+esv.1.1.1-1.1.3""}],
				""seconds"":[{""raw"":""bible+kjv.43.3.16""},{""raw"":""bible+esv.1.1.4""}],
				""settings"":{""intersectsField"":true,""isEqualField"":true,""isSupersetField"":true}}"))["value"]["items"];
			Assert.True((bool) items[0]["intersects"]);
			Assert.True((bool) items[0]["isSuperset"]);
			Assert.False((bool) items[0]["isEqual"]);
			Assert.False((bool) items[1]["intersects"]);
		}

		[Fact]
		public async Task ConvertReferencesToEachDataType()
		{
			var items = (await CallAsync("convertReferences", @"{""items"":[{""raw"":""bible+esv.43.3.16""},{""dataType"":{""name"":""bible""},""text"":""Gen 1:1-3""}],
				""dataTypes"":[{""name"":""bible+kjv""},{""name"":""bible+niv""}]}"))["value"]["items"];
			// Each item is converted to each requested data type, in the order of the dataTypes
			// list.
			Assert.Equal(new[] { "bible+kjv.43.3.16", "bible+niv.43.3.16" }, items[0]["references"].Select(x => (string) x["raw"]));
			Assert.Equal("bible+niv.1.1.1-1.1.3", (string) items[1]["references"][1]["raw"]);
		}

		[Fact]
		public async Task TransformReferencesConvertsSortsMergesAndRenders()
		{
			var value = (await CallAsync("transformReferences", @"{""items"":[{""raw"":""bible+esv.43.3.16""},{""raw"":""bible+esv.1.1.4""},{""raw"":""bible+kjv.1.1.1-1.1.3""}],
				""convertTo"":{""name"":""bible+kjv""},""sort"":true,""merge"":true,""renderedSettings"":{""style"":""medium""}}"))["value"];
			// Everything is converted to KJV and sorted by book, so Genesis comes before John. The
			// adjacent 1:1-3 and 1:4 merge into 1:1-4, and the rendered text joins the items with
			// "; ".
			Assert.Equal(new[] { "bible+kjv.1.1.1-1.1.4", "bible+kjv.43.3.16" }, value["items"].Select(x => (string) x["raw"]));
			Assert.Equal("Gen 1:1\u20134; John 3:16", (string) value["rendered"]["text"]);
		}

		[Fact]
		public async Task GetNearbyBibleReferencesPagesAcrossAChapterEnd()
		{
			var value = (await CallAsync("getNearbyBibleReferences", @"{""item"":{""raw"":""bible+esv.43.3.35""},""kind"":""nextVerse"",""limit"":2}"))["value"];
			// Starting after 3:35 with a limit of 2 gives 3:36 and then 4:1, crossing the chapter
			// end. "next" holds the following reference, 4:2.
			Assert.Equal(new[] { "bible+esv.43.3.36", "bible+esv.43.4.1" }, value["items"].Select(x => (string) x["raw"]));
			Assert.Equal("bible+esv.43.4.2", (string) value["next"]);

			// Passing "next" back resumes the paging, so 4:2 comes first.
			value = (await CallAsync("getNearbyBibleReferences", @"{""item"":{""raw"":""bible+esv.43.3.35""},""kind"":""nextVerse"",""limit"":1,""next"":""bible+esv.43.4.2""}"))["value"];
			Assert.Equal("bible+esv.43.4.2", (string) value["items"][0]["raw"]);
		}

		[Fact]
		public async Task GetNearbyBibleReferencesChainsKinds()
		{
			var value = (await CallAsync("getNearbyBibleReferences", @"{""dataType"":{""name"":""bible+esv""},""kinds"":[""endBook"",""chapter""],""totalField"":true}"))["value"];
			// With totalField set, the answer counts 22 items, and the last one is chapter 22 of
			// book 66.
			Assert.Equal(22, (int) value["total"]);
			Assert.Equal("bible+esv.66.22", (string) value["items"].Last()["raw"]);
		}

		[Fact]
		public async Task UnknownMethodThrows()
		{
			// For a method name it does not know, the caller throws instead of answering with
			// error JSON.
			await Assert.ThrowsAsync<InvalidOperationException>(() => CallAsync("getReferences", "{}"));
		}

		private static async Task<JObject> CallAsync(string method, string requestJson)
		{
			var caller = new DataTypesApiCaller(new Lazy<IDataTypesApi>(() => new DataTypesApiService()));
			try
			{
				return JObject.Parse(await caller.ExecuteMethodAsync(method, requestJson));
			}
			finally
			{
				// The caller is disposed in finally, so this also runs when ExecuteMethodAsync
				// throws.
				caller.Dispose();
			}
		}
	}
}
