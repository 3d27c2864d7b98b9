using Lorvinix.Documents.Contracts.HiddenResources;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Xunit;
using V1 = Lorvinix.Documents.Contracts.MobileResources.V1;
using V2 = Lorvinix.Documents.Contracts.MobileResources.V2;

namespace Backend.Tests.Documents
{
	public class SyncItemSlipTests
	{
		[Fact]
		public void HiddenResourceWithoutTitleReadsNullTitleAndFailsValidation()
		{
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
	}
}
