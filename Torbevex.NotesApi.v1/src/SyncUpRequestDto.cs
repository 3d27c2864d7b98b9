using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncUpRequestDto : ServiceDto<SyncUpRequestDto>
	{
		public SyncUpRequestDto() { }

		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public int? Schema { get; set; }
		public IReadOnlyList<SyncItemDto> Items { get; set; }

		public override bool IsEquivalentTo(SyncUpRequestDto other)
		{
			return other is null ? false :
				this.ServerId == other.ServerId &&
				this.ClientId == other.ClientId &&
				this.Schema == other.Schema &&
				ServiceDataUtility.AreEquivalentFieldValues(this.Items, other.Items);
		}
	}
}
