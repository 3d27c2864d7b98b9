using Libronix.Utility.Logging;
using System;

namespace Shared.Api
{
	/// <summary>
	/// Logger implementation class that uses a LogLevel threshold
	/// </summary>
	public abstract class SimpleLoggerImpl: LoggerImpl
	{
		/// <inheritdoc/>
		public string Name { get; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">logger name</param>
		/// <param name="level">threshold level</param>
		protected SimpleLoggerImpl(string name, LogLevel level)
		{
			Name = name;
			m_level = level;
		}

		/// <inheritdoc/>
		protected override sealed bool IsLevelEnabledCore(LogLevel level) { return level >= m_level; }

		/// <summary>
		/// Writes a fully formatted message at the specified level.
		/// </summary>
		protected abstract void WriteCore(LogLevel level, string message);

		/// <inheritdoc/>
		protected override sealed void WriteCore(LogLevel level, Exception exception, string message, object[] args)
		{
			// Format runs only with arguments, so braces in a message without arguments are left
			// as they are.
			if (args != null && args.Length != 0)
				message = string.Format(message, args);

			if (exception != null)
				message = message + Environment.NewLine + exception;

			WriteCore(level, message);
		}

		readonly LogLevel m_level;
	}
}
