/*
 * Checks document sync items on their own. Validate throws SyncItemException when required data is
 * missing or null, and Clone keeps the Id for both DeviceAppSyncItem versions.
 */
using System;
using System.Collections.ObjectModel;
using Lorvinix.Documents.Contracts.HiddenResources;
using Lorvinix.Documents.Contracts.ReadingPlans;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Xunit;
using V1 = Lorvinix.Documents.Contracts.MobileResources.V1;
using V2 = Lorvinix.Documents.Contracts.MobileResources.V2;

namespace Backend.Tests.Documents
{
	public class DocumentSyncItemTests
	{
		[Fact]
		public void HiddenResourceWithoutTitleReadsNullTitleAndFailsValidation()
		{
			// The JSON has no title, so Title stays null, and that alone makes Validate throw.
			var item = JsonConvert.DeserializeObject<HiddenResourceSyncItem>("{\"id\":\"LLS:ESV\",\"hidden\":true}");

			Assert.Null(item.Title);
			Assert.Throws<SyncItemException>(() => item.Validate());
		}

		[Fact]
		public void DeviceAppItemsClone()
		{
			Assert.Equal("LLS:ESV", new V1.DeviceAppSyncItem { Id = "LLS:ESV" }.Clone().Id);
			Assert.Equal("LLS:ESV", new V2.DeviceAppSyncItem { Id = "LLS:ESV" }.Clone().Id);
		}

		[Fact]
		public void ReadingPlanScheduleWithNullSessionFailsValidation()
		{
			var session = new ReadingPlanSession { Date = new DateTime(2026, 1, 1), Readings = new ReadOnlyCollection<ReadOnlyCollection<ReadingPlanSessionReading>>(new ReadOnlyCollection<ReadingPlanSessionReading>[0]) };
			var schedule = new ReadingPlanSchedule { Sessions = new ReadOnlyCollection<ReadingPlanSession>(new[] { session, null }) };

			// The first session has a date and an empty readings list, so the null second session
			// is what makes Validate throw.
			Assert.Throws<SyncItemException>(() => schedule.Validate());
		}
	}
}
