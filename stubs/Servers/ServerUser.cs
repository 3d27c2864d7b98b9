// Part of the stand-in servers (stubs/Servers), standing in for the account service behind the web services: one
// signed-in user the servers know, by the OAuth 1.0 credentials the app signs its requests with.
using System;
using System.Globalization;

namespace Servers
{
	/// <summary>
	/// The OAuth consumer and access credentials of one user.
	/// </summary>
	public sealed class ServerUser
	{
		public ServerUser(string consumerToken, string consumerSecret, string accessToken, string accessSecret, int userId = 1)
		{
			UserId = userId;
			ConsumerToken = consumerToken ?? throw new ArgumentNullException(nameof(consumerToken));
			ConsumerSecret = consumerSecret ?? "";
			AccessToken = accessToken ?? throw new ArgumentNullException(nameof(accessToken));
			AccessSecret = accessSecret ?? "";
		}

		/// <summary>
		/// Reads "consumerToken:consumerSecret:accessToken:accessSecret[:userId]" (user id 1 if left out).
		/// </summary>
		public static ServerUser Parse(string text)
		{
			var parts = (text ?? "").Split(':');
			int userId = 1;
			if (parts.Length < 4 || parts.Length > 5 || parts[0].Length == 0 || parts[2].Length == 0 ||
				parts.Length == 5 && !int.TryParse(parts[4], NumberStyles.None, CultureInfo.InvariantCulture, out userId))
				throw new FormatException("A user is consumerToken:consumerSecret:accessToken:accessSecret[:userId], not '" + text + "'.");
			return new ServerUser(parts[0], parts[1], parts[2], parts[3], userId);
		}

		/// <summary>
		/// The user the servers know when none is given.
		/// </summary>
		public static ServerUser Default { get; } = new ServerUser("backend-host", "host-secret", "user-1", "user-1-secret");

		public string ConsumerToken { get; }

		public string ConsumerSecret { get; }

		public string AccessToken { get; }

		public string AccessSecret { get; }

		/// <summary>
		/// The user's account number (initializeUser's UserId), which the notes the servers make carry as their user.
		/// </summary>
		public int UserId { get; }

		public override string ToString() => ConsumerToken + ":" + ConsumerSecret + ":" + AccessToken + ":" + AccessSecret + ":" + UserId.ToString(CultureInfo.InvariantCulture);
	}
}
