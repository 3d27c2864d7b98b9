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
	public sealed class SyncDataDto : ServiceDto<SyncDataDto>, IFacilitySyncItemDataDto
	{
		public SyncDataDto()
		{
		}

		[JsonProperty("del")]
		public bool? IsDeleted { get; set; }

		[JsonProperty("mod")]
		public string Modified { get; set; }

		[JsonProperty("rev")]
		public long? RevisionNumber { get; set; }

		public string User { get; set; }

		public int? Epoch { get; set; }

		public JObject Extra { get; set; }

		public override bool IsEquivalentTo(SyncDataDto other)
		{
			return other != null && IsDeleted == other.IsDeleted && Modified == other.Modified && RevisionNumber == other.RevisionNumber && User == other.User && Epoch == other.Epoch && AreEquivalentObjects(Extra, other.Extra);
		}
	}
}
