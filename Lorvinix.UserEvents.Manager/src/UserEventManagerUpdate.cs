using System.Collections.ObjectModel;
using Libronix.Utility.Net;

namespace Lorvinix.UserEvents.Manager
{
	/// <summary>
	/// The outcome of one update of the user event manager.
	/// </summary>
	public sealed class UserEventManagerUpdate
	{
		/// <summary>
		/// True if the service answered with the events or with not modified.
		/// </summary>
		public bool Succeeded { get; set; }

		/// <summary>
		/// True if the service answered unauthorized.
		/// </summary>
		public bool WasUnauthorized { get; set; }

		/// <summary>
		/// True if the update was cancelled.
		/// </summary>
		public bool WasCanceled { get; set; }

		/// <summary>
		/// The error of the request, or null.
		/// </summary>
		public WebServiceException WebException { get; set; }

		/// <summary>
		/// The names of the events whose revision changed.
		/// </summary>
		public ReadOnlyCollection<string> ChangedEvents { get; set; }
	}
}
