/*
 * Merges passage-list sync items three ways through MergeChanges, and moves a legacy XML passage
 * list to a sync item that survives a JSON round trip. CreateList builds each list with the same
 * Id, so the lists stand for versions of one item.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.Documents.Contracts.PassageLists;
using Lorvinix.Documents.Contracts.ResourceLists;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Xunit;

namespace Backend.Tests.Documents
{
	public class PassageListTests
	{
		[Fact]
		public void ConflictingChangesMergeThroughMergeChanges()
		{
			var original = CreateList("Lent", new SingleResourceList { ResourceId = "LLS:ESV" }, "Ps 23", "Ps 51");
			var older = CreateList("Lent", new SingleResourceList { ResourceId = "LLS:NIV" }, "Ps 23", "Ps 51", "Ps 130");
			var newer = CreateList("Lent readings", new SingleResourceList { ResourceId = "LLS:ESV" }, "Ps 23");

			// Newer changed only the title and removed Ps 51. Older changed only the resource list
			// and added Ps 130. The merge takes each side's own change: newer's title, older's
			// resource list, and both item edits.
			var merged = PassageListSyncItem.MergeChanges(new MergeTriple<PassageListSyncItem> { Original = original, Older = older, Newer = newer });

			Assert.Equal("Lent readings", merged.Title);
			Assert.Equal("LLS:NIV", Assert.IsType<SingleResourceList>(merged.ResourceList).ResourceId);
			Assert.Equal(new[] { "Ps 23", "Ps 130" }, merged.Items.Select(x => x.Reference));
			merged.Validate();

			// Each element keeps its place among its neighbours; a side left unchanged gives the other side's list.
			var comfort = CreateList("Comfort", new SingleResourceList { ResourceId = "LLS:ESV" }, "#Comfort", "Ps 23", "Jn 14", "Rom 8");
			var phone = CreateList("Comfort", new SingleResourceList { ResourceId = "LLS:ESV" }, "Isa 41:10", "#Comfort", "Ps 23", "Jn 14", "Rom 8");
			var tablet = CreateList("Comfort", new SingleResourceList { ResourceId = "LLS:ESV" }, "#Comfort", "Ps 23", "Jn 14", "Rom 8", "2 Cor 1:3-4");
			// The phone inserted at the front and the tablet appended at the end, and the merge
			// keeps both insertions.
			merged = PassageListSyncItem.MergeChanges(new MergeTriple<PassageListSyncItem> { Original = comfort, Older = phone, Newer = tablet });
			Assert.Equal(new[] { "Isa 41:10", "#Comfort", "Ps 23", "Jn 14", "Rom 8", "2 Cor 1:3-4" }, merged.Items.Select(x => x.Reference ?? "#" + x.Head));
			phone = CreateList("Comfort", new SingleResourceList { ResourceId = "LLS:ESV" }, "#Consolation", "Ps 23", "Jn 14", "Rom 8");
			// Here the only change is the phone's heading rename, from Comfort to Consolation.
			merged = PassageListSyncItem.MergeChanges(new MergeTriple<PassageListSyncItem> { Original = comfort, Older = phone, Newer = comfort });
			Assert.Equal(new[] { "#Consolation", "Ps 23", "Jn 14", "Rom 8" }, merged.Items.Select(x => x.Reference ?? "#" + x.Head));
		}

		[Fact]
		public void LegacyPassageListMigratesAndTravelsAsJson()
		{
			// The provider attribute becomes a TopResourceList with ResultLimit 3. Head becomes an
			// item that has a head, and each Ref becomes an item with a null head.
			string xml = "<PassageList PreviewResourceListProvider=\"=Top|Title=Bibles|DataType=bible|ResultLimit=3\">" +
				"<Items><Head>Psalms</Head><Ref>Ps 23</Ref><Ref>Ps 51</Ref></Items></PassageList>";

			PassageListsMigrationUtility.LoadFromXml(xml, out var item);
			item.Id = PassageListSyncItem.ConvertGuidToId(System.Guid.NewGuid());
			item.Title = "Psalms";
			item.Validate();

			Assert.Equal(3, Assert.IsType<TopResourceList>(item.ResourceList).ResultLimit);
			Assert.Equal(new[] { "Psalms", null, null }, item.Items.Select(x => x.Head));

			var json = JsonConvert.SerializeObject(item);
			var read = JsonConvert.DeserializeObject<PassageListSyncItem>(json);
			// The resource list is written with the "kind" value "top", and the list read back is
			// equivalent to the one written.
			Assert.Contains("\"kind\":\"top\"", json);
			Assert.True(read.IsEquivalentTo(item));
		}

		/// <summary>
		/// A leading '#' makes a heading item, with the '#' cut off. Any other string becomes a
		/// reference item.
		/// </summary>
		static PassageListSyncItem CreateList(string title, ResourceList resourceList, params string[] references)
		{
			return new PassageListSyncItem
			{
				Id = "0123456789abcdef0123456789abcdef",
				Title = title,
				ResourceList = resourceList,
				Items = new ReadOnlyCollection<PassageListItem>(references.Select(x => x.StartsWith('#') ? new PassageListItem { Head = x.Substring(1) } : new PassageListItem { Reference = x }).ToList()),
			};
		}
	}
}
