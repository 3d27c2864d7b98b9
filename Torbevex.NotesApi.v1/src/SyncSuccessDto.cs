using System.CodeDom.Compiler;
using Torbevex.FacilitySync;
using Newtonsoft.Json;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncSuccessDto : ServiceDto<SyncSuccessDto>, IFacilitySyncSuccessDto
	{
		public SyncSuccessDto() { }

		[JsonProperty(PropertyName = "rev")]
		public long? RevisionNumber { get; set; }
		public int? Epoch { get; set; }

		public override bool IsEquivalentTo(SyncSuccessDto other)
		{
			return other is null ? false :
				this.RevisionNumber == other.RevisionNumber &&
				this.Epoch == other.Epoch;
		}
	}
}
