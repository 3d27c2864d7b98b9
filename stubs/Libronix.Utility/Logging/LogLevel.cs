// Stands in for Libronix.Utility.Logging.LogLevel (outside utility library): the ordered log levels.
namespace Libronix.Utility.Logging
{
	/// <summary>
	/// Log levels, from least to most severe; implementations compare them with &gt;=.
	/// </summary>
	public enum LogLevel
	{
		Debug,
		Info,
		Warn,
		Error,
	}
}
