using System;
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
	public sealed class NotesResourceDto : ServiceDto<NotesResourceDto>
	{
		public NotesResourceDto()
		{
		}

		public string Id { get; set; }

		public string Version { get; set; }

		public override bool IsEquivalentTo(NotesResourceDto other)
		{
			return other != null && Id == other.Id && Version == other.Version;
		}
	}
}
