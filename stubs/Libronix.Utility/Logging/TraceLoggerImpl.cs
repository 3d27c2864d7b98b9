// Stands in for the default log writer of Libronix.Utility.Logging (outside utility library): writes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Globalization;

namespace Libronix.Utility.Logging
{
	/// <summary>
	/// The writer used until a host installs its own: Info and above go to <see cref="Trace"/>.
	/// </summary>
	internal sealed class TraceLoggerImpl : LoggerImpl
	{
		public TraceLoggerImpl(string name)
		{
			m_name = name;
		}

		protected override bool IsLevelEnabledCore(LogLevel level) => level >= LogLevel.Info;

		protected override void WriteCore(LogLevel level, Exception exception, string message, object[] args)
		{
			if (args != null && args.Length != 0)
				message = string.Format(CultureInfo.InvariantCulture, message, args);
			if (exception != null)
				message = message + Environment.NewLine + exception;
			Trace.WriteLine(level + " " + m_name + ": " + message);
		}

		readonly string m_name;
	}
}
