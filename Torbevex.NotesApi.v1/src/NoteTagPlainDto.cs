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
	public sealed class NoteTagPlainDto : ServiceDto<NoteTagPlainDto>
	{
		public NoteTagPlainDto()
		{
		}

		public string Text { get; set; }

		public override bool IsEquivalentTo(NoteTagPlainDto other)
		{
			return other != null && Text == other.Text;
		}
	}
}
