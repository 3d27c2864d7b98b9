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
	public sealed class NoteStyleChangeDto : ServiceDto<NoteStyleChangeDto>
	{
		public NoteStyleChangeDto()
		{
		}

		public NoteStyleDto Old { get; set; }

		public NoteStyleDto New { get; set; }

		public override bool IsEquivalentTo(NoteStyleChangeDto other)
		{
			return other != null && AreEquivalentDtos(Old, other.Old) && AreEquivalentDtos(New, other.New);
		}
	}
}
