// Part of the stand-in servers (stubs/Servers), standing in for the account service behind the web services: one
// signed-in user the servers know, by the OAuth 1.0 credentials the app signs its requests with.
using System;

namespace Servers
{
	/// <summary>
	/// The OAuth consumer and access credentials of one user.
	/// </summary>
	public sealed class ServerUser
	{
		public ServerUser(string consumerToken, string consumerSecret, string accessToken, string accessSecret)
		{
			ConsumerToken = consumerToken ?? throw new ArgumentNullException(nameof(consumerToken));
			ConsumerSecret = consumerSecret ?? "";
			AccessToken = accessToken ?? throw new ArgumentNullException(nameof(accessToken));
			AccessSecret = accessSecret ?? "";
		}

		/// <summary>
		/// Reads "consumerToken:consumerSecret:accessToken:accessSecret".
		/// </summary>
		public static ServerUser Parse(string text)
		{
			var parts = (text ?? "").Split(':');
			if (parts.Length != 4 || parts[0].Length == 0 || parts[2].Length == 0)
				throw new FormatException("A user is consumerToken:consumerSecret:accessToken:accessSecret, not '" + text + "'.");
			return new ServerUser(parts[0], parts[1], parts[2], parts[3]);
		}

		/// <summary>
		/// The user the servers know when none is given.
		/// </summary>
		public static ServerUser Default { get; } = new ServerUser("backend-host", "host-secret", "user-1", "user-1-secret");

		public string ConsumerToken { get; }

		public string ConsumerSecret { get; }

		public string AccessToken { get; }

		public string AccessSecret { get; }

		public override string ToString() => ConsumerToken + ":" + ConsumerSecret + ":" + AccessToken + ":" + AccessSecret;
	}
}
