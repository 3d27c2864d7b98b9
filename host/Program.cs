using System;
using System.IO;
using System.Threading.Tasks;
using Android.Api;
using Libronix.Utility.Logging;

namespace Host
{
	/// <summary>
	/// The start: reads lines "&lt;api&gt; &lt;method&gt; &lt;json&gt;" from standard input, sends each to the back end
	/// as the Android host does, and prints responses and callbacks (standard output) and log lines (standard error).
	/// </summary>
	public static class Program
	{
		public static async Task<int> Main(string[] args)
		{
			string booksFolder = null;
			var logLevel = LogLevel.Info;
			bool badLogLevel = false;
			for (int index = 0; index + 1 < args.Length; index += 2)
			{
				if (args[index] == "--books")
					booksFolder = args[index + 1];
				else if (args[index] == "--log-level")
					badLogLevel |= !Enum.TryParse(args[index + 1], true, out logLevel);
			}
			if (badLogLevel || booksFolder == null || !Directory.Exists(booksFolder))
			{
				Console.Error.WriteLine("usage: Host --books DIR [--log-level Debug|Info|Warn|Error]   (requests on standard input)");
				return 2;
			}

			// Every logger of the back end writes through Android.Api's LoggerAndroid to the host's log callback.
			var log = AppHost.Bind<XamarinLogCallback>(new LogReceiver(Console.Error));
			LoggingService.Default.SetLoggerImplFactory(name => new LoggerAndroid(name, logLevel, (level, message) => log.HandleCallback(level.ToString(), message)));

			var host = new AppHost(booksFolder, Console.Out);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
					continue;
				var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 2)
				{
					host.Print("error expected: <api> <method> <json>");
					continue;
				}
				try
				{
					await host.SendAsync(parts[0], parts[1], parts.Length == 3 ? parts[2] : null);
				}
				catch (Exception)
				{
					// printed by SendAsync
				}
			}
			// Ends the user's services, whose background threads (user events, sync) would keep the program running.
			host.CoursesAppApi.Dispose();
			return 0;
		}
	}
}
