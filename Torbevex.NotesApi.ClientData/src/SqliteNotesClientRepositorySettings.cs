/*
 * A settings object whose properties are all settable: a factory that opens a DbConnector, a
 * callback action, an optional user id, a digital library service and a logging service.
 */
using System;
using Torbevex.Data;
using Torbevex.NotesApi.Core;
using Libronix.Utility.Logging;

namespace Torbevex.NotesApi.ClientData
{
	public sealed class SqliteNotesClientRepositorySettings
	{
		public Func<DbConnector> OpenConnector { get; set; }
		public Action WhenDisposed { get; set; }
		public int? UserId { get; set; }
		public INotesDigitalLibraryService DigitalLibraryService { get; set; }
		public LoggingService LoggingService { get; set; }
	}
}
