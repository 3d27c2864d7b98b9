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
	public sealed class NotesMarkupDto : ServiceDto<NotesMarkupDto>
	{
		public NotesMarkupDto()
		{
		}

		public int? Offset { get; set; }

		public int? Length { get; set; }

		public string NoteId { get; set; }

		public NotesMarkupOverflow? Overflow { get; set; }

		public override bool IsEquivalentTo(NotesMarkupDto other)
		{
			return other != null && Offset == other.Offset && Length == other.Length && NoteId == other.NoteId && Overflow == other.Overflow;
		}
	}
}
