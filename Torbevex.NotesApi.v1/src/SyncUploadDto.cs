using System.CodeDom.Compiler;
using System.Collections.Generic;
using Torbevex.FacilitySync;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncUploadDto : ServiceDto<SyncUploadDto>, IFacilitySyncUploadDto
	{
		public SyncUploadDto() { }

		public string UploadId { get; set; }
		public IReadOnlyList<SyncUploadItemDto> Items { get; set; }

		IReadOnlyList<IFacilitySyncUploadItemDto> IFacilitySyncUploadDto.Items => Items;

		public override bool IsEquivalentTo(SyncUploadDto other)
		{
			return other is null ? false :
				this.UploadId == other.UploadId &&
				ServiceDataUtility.AreEquivalentFieldValues(this.Items, other.Items);
		}
	}
}
