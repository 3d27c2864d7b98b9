using System.CodeDom.Compiler;
using Torbevex.FacilitySync;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncUpResponseDto : ServiceDto<SyncUpResponseDto>, IFacilitySyncUpResponseDto
	{
		public SyncUpResponseDto() { }

		public string UploadId { get; set; }

		public override bool IsEquivalentTo(SyncUpResponseDto other)
		{
			return other is null ? false :
				this.UploadId == other.UploadId;
		}
	}
}
