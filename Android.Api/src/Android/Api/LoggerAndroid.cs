/*
 * Logger that hands each message to an optional callback, prefixed with the logger's name.
 */
using System;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Shared.Api;

namespace Android.Api
{
	public class LoggerAndroid : SimpleLoggerImpl
	{
		public LoggerAndroid(string name, LogLevel level, Action<LogLevel, string> logCallback = null) : base(name, level)
		{
			m_logCallback = logCallback;
		}

		protected override void WriteCore(LogLevel level, string message)
		{
			// Without a callback the message is dropped; with name "Api" and message "ready" the
			// callback receives "Api: ready".
			if (m_logCallback != null)
				m_logCallback(level, Name + ": " + message);
		}

		private readonly Action<LogLevel, string> m_logCallback;
	}
}
