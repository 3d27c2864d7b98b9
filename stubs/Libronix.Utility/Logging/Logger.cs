// Stands in for Libronix.Utility.Logging.Logger (outside utility library): a named logger.
using System;
using System.Diagnostics;

namespace Libronix.Utility.Logging
{
	/// <summary>
	/// A named logger; messages with arguments are formatted by the writer.
	/// </summary>
	public sealed class Logger
	{
		internal Logger(LoggingService service, string name)
		{
			m_service = service;
			Name = name;
		}

		public string Name { get; }

		public void Info(string message) => Write(LogLevel.Info, null, message, null);
		public void Info(string format, params object[] args) => Write(LogLevel.Info, null, format, args);

		public void Warn(string message) => Write(LogLevel.Warn, null, message, null);
		public void Warn(string format, params object[] args) => Write(LogLevel.Warn, null, format, args);
		public void Warn(Exception exception, string format, params object[] args) => Write(LogLevel.Warn, exception, format, args);

		public void Error(string message) => Write(LogLevel.Error, null, message, null);
		public void Error(string format, params object[] args) => Write(LogLevel.Error, null, format, args);
		public void Error(Exception exception, string message) => Write(LogLevel.Error, exception, message, null);
		public void Error(Exception exception, string format, params object[] args) => Write(LogLevel.Error, exception, format, args);

		/// <summary>
		/// Logs the message at Debug now, and again with the elapsed time when the result is disposed.
		/// </summary>
		public IDisposable TimedDebug(string message) => Timed(LogLevel.Debug, message);

		internal IDisposable Timed(LogLevel level, string message)
		{
			Write(level, null, message, null);
			var stopwatch = Stopwatch.StartNew();
			return Scope.Create(() => Write(level, null, message + " (" + stopwatch.ElapsedMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ms)", null));
		}

		public void Write(LogLevel level, Exception exception, string message, object[] args) => GetImpl().Write(level, exception, message, args);

		LoggerImpl GetImpl()
		{
			var impl = m_service.GetLoggerImpl(Name, ref m_version, m_impl);
			m_impl = impl;
			return impl;
		}

		readonly LoggingService m_service;
		LoggerImpl m_impl;
		int m_version;
	}
}
