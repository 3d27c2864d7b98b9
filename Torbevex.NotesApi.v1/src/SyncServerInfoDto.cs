using System.CodeDom.Compiler;
using Torbevex.FacilitySync;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncServerInfoDto : ServiceDto<SyncServerInfoDto>, IFacilitySyncServerInfoDto
	{
		public SyncServerInfoDto() { }

		public string ServerId { get; set; }
		public int? Epoch { get; set; }

		public override bool IsEquivalentTo(SyncServerInfoDto other)
		{
			return other is null ? false :
				this.ServerId == other.ServerId &&
				this.Epoch == other.Epoch;
		}
	}
}
