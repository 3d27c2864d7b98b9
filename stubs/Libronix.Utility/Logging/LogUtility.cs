// Stands in for Libronix.Utility.Logging.LogUtility (outside utility library): timed log scopes.
using System;

namespace Libronix.Utility.Logging
{
	public static class LogUtility
	{
		/// <summary>
		/// Logs the message at Info now, and again with the elapsed time when the result is disposed.
		/// </summary>
		public static IDisposable TimedInfo(Logger logger, string message) => logger.Timed(LogLevel.Info, message);
	}
}
