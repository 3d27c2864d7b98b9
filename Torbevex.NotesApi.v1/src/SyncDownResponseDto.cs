using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;
using Facility.Core.Http;
using Torbevex.FacilitySync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Facility.Core.ServiceDataUtility;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncDownResponseDto : ServiceDto<SyncDownResponseDto>, IFacilitySyncDownResponseDto
	{
		IReadOnlyList<IFacilitySyncItemDto> IFacilitySyncDownResponseDto.Items => Items;

		IReadOnlyList<IFacilitySyncUploadDto> IFacilitySyncDownResponseDto.Uploads => Uploads;

		public SyncDownResponseDto()
		{
		}

		public string Milestone { get; set; }

		public bool? Partial { get; set; }

		public IReadOnlyList<SyncItemDto> Items { get; set; }

		public IReadOnlyList<SyncUploadDto> Uploads { get; set; }

		public IReadOnlyList<string> Requests { get; set; }

		public override bool IsEquivalentTo(SyncDownResponseDto other)
		{
			return other != null && Milestone == other.Milestone && Partial == other.Partial && AreEquivalentFieldValues(Items, other.Items) && AreEquivalentFieldValues(Uploads, other.Uploads) && AreEquivalentFieldValues(Requests, other.Requests);
		}
	}
}
