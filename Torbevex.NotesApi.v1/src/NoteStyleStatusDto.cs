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
	public sealed class NoteStyleStatusDto : ServiceDto<NoteStyleStatusDto>
	{
		public NoteStyleStatusDto()
		{
		}

		public NoteStyleDto Style { get; set; }

		public int? NoteCount { get; set; }

		public override bool IsEquivalentTo(NoteStyleStatusDto other)
		{
			return other != null && AreEquivalentDtos(Style, other.Style) && NoteCount == other.NoteCount;
		}
	}
}
