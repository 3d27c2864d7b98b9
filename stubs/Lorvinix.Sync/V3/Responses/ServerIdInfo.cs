// Stands in for Lorvinix.Sync.V3.Responses.ServerIdInfo (outside sync library): the current server id and the previous ones with the epoch each ended at.
using System.Collections.ObjectModel;

namespace Lorvinix.Sync.V3.Responses
{
	public sealed class ServerIdInfo
	{
		public string ServerId { get; set; }

		/// <summary>
		/// The ids the server had before, or null.
		/// </summary>
		public ReadOnlyCollection<PreviousServerId> PreviousIds { get; set; }
	}
}
