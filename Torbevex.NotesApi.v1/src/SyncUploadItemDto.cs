using System.CodeDom.Compiler;
using Torbevex.FacilitySync;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncUploadItemDto : ServiceDto<SyncUploadItemDto>, IFacilitySyncUploadItemDto
	{
		public SyncUploadItemDto() { }

		public string ItemId { get; set; }
		public SyncSuccessDto Success { get; set; }
		public SyncConflictDto Conflict { get; set; }
		public ServiceErrorDto Error { get; set; }

		IFacilitySyncConflictDto IFacilitySyncUploadItemDto.Conflict => Conflict;
		IFacilitySyncSuccessDto IFacilitySyncUploadItemDto.Success => Success;

		public override bool IsEquivalentTo(SyncUploadItemDto other)
		{
			return other is null ? false :
				this.ItemId == other.ItemId &&
				ServiceDataUtility.AreEquivalentDtos(this.Success, other.Success) &&
				ServiceDataUtility.AreEquivalentDtos(this.Conflict, other.Conflict) &&
				ServiceDataUtility.AreEquivalentDtos(this.Error, other.Error);
		}
	}
}
