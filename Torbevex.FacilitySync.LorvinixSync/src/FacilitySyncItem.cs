/*
 * Wraps a facility DTO as a SyncItem whose content equality defers to the DTO, and the factory
 * rejects DTOs typed only as the interface.
 */
using System;
using Torbevex.FacilitySync;
using Lorvinix.Sync.V3;

namespace Torbevex.FacilitySync.LorvinixSync
{
	internal static class FacilitySyncItem
	{
		public static FacilitySyncItem<T> Create<T>(T dto)
			where T : IFacilitySyncItemDto
		{
			// This tests the static type argument, so a concrete DTO held in an interface-typed
			// variable is still rejected.
			if (typeof(T) == typeof(IFacilitySyncItemDto))
				throw new InvalidOperationException("DTO should be strongly-typed.");

			return new FacilitySyncItem<T>(dto);
		}
	}

	internal sealed partial class FacilitySyncItem<T> : SyncItem
		where T : IFacilitySyncItemDto
	{
		public T Dto { get; }

		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			// Items wrapping another DTO type never match.
			if (other is FacilitySyncItem<T> facilitySyncItem)
				return Dto.IsContentEquivalentTo(facilitySyncItem.Dto);

			return false;
		}
	}
}
