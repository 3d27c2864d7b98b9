using System;
using Libronix.Utility;
using Newtonsoft.Json;

namespace Torbevex.FacilitySync.LorvinixSync
{
	internal sealed partial class FacilitySyncItem<T>
	{
		/// <summary>
		/// Wraps a DTO; the sync data comes from its Sync part (an item never synced has none: not
		/// deleted, no version or epoch, and the earliest modified date).
		/// </summary>
		public FacilitySyncItem(T dto)
			: base(dto.Id, dto.Sync?.IsDeleted ?? false, dto.Sync?.RevisionNumber, dto.Sync?.Epoch,
				dto.Sync?.Modified == null ? DateTimeOffset.MinValue : DateTimeOffsetUtility.ParseIso8601(dto.Sync.Modified),
				dto.Sync?.Extra?.ToString(Formatting.None))
		{
			Dto = dto;
		}
	}
}
