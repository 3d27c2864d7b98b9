/*
 * Wraps a caller's IFacilitySyncClientRepository<T> in a new FacilitySyncClientRepository<T>; the
 * non-generic static class lets Create infer T from its argument.
 */
using Torbevex.FacilitySync;
using Libronix.Utility;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Lorvinix.Sync;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using Newtonsoft.Json.Linq;
using Facility.Core;

namespace Torbevex.FacilitySync.LorvinixSync
{
	internal static class FacilitySyncClientRepository
	{
		public static FacilitySyncClientRepository<T> Create<T>(IFacilitySyncClientRepository<T> repository)
			where T : IFacilitySyncItemDto
		{
			return new FacilitySyncClientRepository<T>(repository);
		}
	}
}
