using Torbevex.NotesApi.Core;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// Settings used to initialize <see cref="ClientNotesApi"/>.
	/// </summary>
	public sealed class ClientNotesApiSettings
	{
		/// <summary>
		/// The client repository used to persist data changes to Notes API items locally.
		/// </summary>
		public INotesClientRepository Repository { get; set; }
		/// <summary>
		/// A service that can open resources in the digital library.
		/// </summary>
		public INotesDigitalLibraryService DigitalLibraryService { get; set; }

		/// <summary>
		/// A service that can get information about various set of locales.
		/// </summary>
		public NotesApiLocaleManager LocaleManager { get; set; }

		/// <summary>
		/// A service that can get the current time.
		/// </summary>
		public NotesApiClock Clock { get; set; }

		/// <summary>
		/// The kind of caller using <see cref="ClientNotesApi"/>.
		/// </summary>
		public NotesApiCallerKind CallerKind { get; set; }

		/// <summary>
		/// A service for logging.
		/// </summary>
		public Libronix.Utility.Logging.LoggingService? LoggingService { get; set; }
	}
}
