// Stands in for Libronix.Utility.Logging.LogManager (outside utility library): loggers of the default logging service.
namespace Libronix.Utility.Logging
{
	public static class LogManager
	{
		public static Logger GetLogger(string name) => LoggingService.Default.GetLogger(name);
	}
}
