// Stands in for Torbevex.FacilitySync's FacilitySyncItemChangeEventArgs (outside library): tells that items in a sync repository changed, locally or by sync.
using System;

namespace Torbevex.FacilitySync
{
	public class FacilitySyncItemChangeEventArgs : EventArgs
	{
		public FacilitySyncItemChangeEventArgs(bool isLocal, bool isSync)
		{
			IsLocal = isLocal;
			IsSync = isSync;
		}

		public bool IsLocal { get; }

		public bool IsSync { get; }
	}
}
