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
	public sealed class NoteStyleDto : ServiceDto<NoteStyleDto>
	{
		public NoteStyleDto()
		{
		}

		public NoteIndicator? Indicator { get; set; }

		public NoteColor? Color { get; set; }

		public NoteHighlight? Highlight { get; set; }

		public string MarkupStyle { get; set; }

		public override bool IsEquivalentTo(NoteStyleDto other)
		{
			return other != null && Indicator == other.Indicator && Color == other.Color && Highlight == other.Highlight && MarkupStyle == other.MarkupStyle;
		}
	}
}
