// Part of the stand-in servers (stubs/Servers), standing in for the app's web services: runs StandInServers on
// 127.0.0.1 until Ctrl+C (or until it is killed).
//   dotnet run --project stubs/Servers -- --port N [--templates DIR] [--user consumerToken:consumerSecret:accessToken:accessSecret]...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Servers
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 0;
			string templates = Path.Combine(AppContext.BaseDirectory, "templates");
			var users = new List<ServerUser>();
			try
			{
				for (int index = 0; index < args.Length; index++)
				{
					string value = index + 1 < args.Length ? args[index + 1] : throw new FormatException(args[index] + " needs a value.");
					switch (args[index])
					{
					case "--port":
						port = int.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
						break;
					case "--templates":
						templates = value;
						break;
					case "--user":
						users.Add(ServerUser.Parse(value));
						break;
					default:
						throw new FormatException("Unknown option " + args[index] + ".");
					}
					index++;
				}
			}
			catch (FormatException exception)
			{
				Console.Error.WriteLine(exception.Message);
				Console.Error.WriteLine("Usage: Servers --port N [--templates DIR] [--user consumerToken:consumerSecret:accessToken:accessSecret]...");
				return 2;
			}

			using var servers = new StandInServers(Directory.Exists(templates) ? templates : null, users) { Log = Console.WriteLine };
			servers.Start(port);
			var baseUri = servers.BaseUri.AbsoluteUri.TrimEnd('/');
			Console.WriteLine("Stand-in servers on " + servers.BaseUri);
			Console.WriteLine("  notes (NotesApiUri):                " + baseUri + StandInServers.NotesRoot);
			Console.WriteLine("  courses (GuidedLearningApiUri):     " + baseUri + StandInServers.GuidedLearningRoot);
			Console.WriteLine("  preferences (PreferencesSyncUri):   " + baseUri + StandInServers.PreferencesRoot);
			Console.WriteLine("  user events (UserEventApiUri):      " + baseUri + StandInServers.UserEventsRoot);
			Console.WriteLine("  resource metadata:                  " + baseUri + StandInServers.ResourceMetadataRoot);
			Console.WriteLine("  templates: " + (Directory.Exists(templates) ? templates : "(none)"));
			foreach (var user in servers.Users)
				Console.WriteLine("  user: " + user);
			Console.WriteLine("Ctrl+C stops.");

			var stopped = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stopped.Set();
			};
			stopped.Wait();
			return 0;
		}
	}
}
