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
	public sealed class NotesMarkupRangeDto : ServiceDto<NotesMarkupRangeDto>
	{
		public NotesMarkupRangeDto()
		{
		}

		public int? Offset { get; set; }

		public int? Length { get; set; }

		public override bool IsEquivalentTo(NotesMarkupRangeDto other)
		{
			return other != null && Offset == other.Offset && Length == other.Length;
		}
	}
}
