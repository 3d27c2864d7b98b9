// Stands in for Libronix.Utility.Logging.LoggingService (outside utility library): hands out named loggers and the writers behind them.
using System;
using System.Collections.Generic;

namespace Libronix.Utility.Logging
{
	/// <summary>
	/// Hands out named loggers. The writer behind each logger comes from the factory set with
	/// <see cref="SetLoggerImplFactory"/>; loggers made earlier pick up a new factory on their next message.
	/// </summary>
	public sealed class LoggingService
	{
		public LoggingService()
			: this(null)
		{
		}

		public LoggingService(Func<string, LoggerImpl> createLoggerImpl)
		{
			m_createLoggerImpl = createLoggerImpl ?? (name => new TraceLoggerImpl(name));
			m_loggers = new Dictionary<string, Logger>(StringComparer.Ordinal);
			m_lock = new object();
		}

		public static LoggingService Default { get; } = new LoggingService();

		public Logger GetLogger(string name)
		{
			lock (m_lock)
			{
				if (!m_loggers.TryGetValue(name, out var logger))
				{
					logger = new Logger(this, name);
					m_loggers.Add(name, logger);
				}
				return logger;
			}
		}

		/// <summary>
		/// Sets the factory that makes the writer for each logger name (for example a host's logger).
		/// </summary>
		public void SetLoggerImplFactory(Func<string, LoggerImpl> createLoggerImpl)
		{
			if (createLoggerImpl == null)
				throw new ArgumentNullException(nameof(createLoggerImpl));
			lock (m_lock)
			{
				m_createLoggerImpl = createLoggerImpl;
				m_version++;
			}
		}

		internal LoggerImpl GetLoggerImpl(string name, ref int version, LoggerImpl current)
		{
			lock (m_lock)
			{
				if (current != null && version == m_version)
					return current;
				version = m_version;
				return m_createLoggerImpl(name);
			}
		}

		readonly Dictionary<string, Logger> m_loggers;
		readonly object m_lock;
		Func<string, LoggerImpl> m_createLoggerImpl;
		int m_version;
	}
}
