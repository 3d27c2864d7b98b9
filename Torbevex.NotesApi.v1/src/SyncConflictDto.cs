using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Http;
using Torbevex.FacilitySync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Facility.Core.ServiceDataUtility;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncConflictDto : ServiceDto<SyncConflictDto>, IFacilitySyncConflictDto
	{
		IFacilitySyncItemDto IFacilitySyncConflictDto.Recommended => Recommended;

		public SyncConflictDto()
		{
		}

		[JsonProperty("rec")]
		public SyncItemDto Recommended { get; set; }

		public override bool IsEquivalentTo(SyncConflictDto other)
		{
			return other != null && AreEquivalentDtos(Recommended, other.Recommended);
		}
	}
}
