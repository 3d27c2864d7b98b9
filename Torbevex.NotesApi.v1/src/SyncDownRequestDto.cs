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
	public sealed class SyncDownRequestDto : ServiceDto<SyncDownRequestDto>
	{
		public SyncDownRequestDto()
		{
		}

		public string ServerId { get; set; }

		public string ClientId { get; set; }

		public int? Schema { get; set; }

		public string Since { get; set; }

		public override bool IsEquivalentTo(SyncDownRequestDto other)
		{
			return other != null && ServerId == other.ServerId && ClientId == other.ClientId && Schema == other.Schema && Since == other.Since;
		}
	}
}
