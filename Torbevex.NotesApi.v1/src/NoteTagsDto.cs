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
	public sealed class NoteTagsDto : ServiceDto<NoteTagsDto>
	{
		public NoteTagsDto()
		{
		}

		public IReadOnlyList<NoteTagDto> Items { get; set; }

		public override bool IsEquivalentTo(NoteTagsDto other)
		{
			return other != null && AreEquivalentFieldValues(Items, other.Items);
		}
	}
}
