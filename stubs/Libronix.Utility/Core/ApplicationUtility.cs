// Stands in for Libronix.Utility.ApplicationUtility (outside utility library): logging handled exceptions.
using System;
using Libronix.Utility.Logging;

namespace Libronix.Utility
{
	public static class ApplicationUtility
	{
		/// <summary>
		/// Logs a handled exception at Error level with a formatted message.
		/// </summary>
		public static void LogException(Exception exception, string format, params object[] args) => s_logger.Error(exception, format, args);

		static readonly Logger s_logger = LogManager.GetLogger("Application");
	}
}
