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
	public sealed class NoteTagDto : ServiceDto<NoteTagDto>
	{
		public NoteTagDto()
		{
		}

		public NoteTagPlainDto Plain { get; set; }

		public JObject Extra { get; set; }

		public override bool IsEquivalentTo(NoteTagDto other)
		{
			return other != null && AreEquivalentDtos(Plain, other.Plain) && AreEquivalentObjects(Extra, other.Extra);
		}
	}
}
