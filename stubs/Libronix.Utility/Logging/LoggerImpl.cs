// Stands in for Libronix.Utility.Logging.LoggerImpl (outside utility library): the writer behind a Logger.
using System;

namespace Libronix.Utility.Logging
{
	/// <summary>
	/// Writes log messages for one named logger; derived classes decide which levels are written and where.
	/// </summary>
	public abstract class LoggerImpl
	{
		public void Write(LogLevel level, Exception exception, string message, object[] args)
		{
			if (IsLevelEnabledCore(level))
				WriteCore(level, exception, message, args);
		}

		protected virtual bool IsLevelEnabledCore(LogLevel level) => true;

		protected abstract void WriteCore(LogLevel level, Exception exception, string message, object[] args);
	}
}
