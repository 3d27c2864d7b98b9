using System;
using System.IO;
using Android.Api;
using Java.Interop;

namespace Host
{
	/// <summary>
	/// The host's receiver of callbacks (the Java side of Android.Api's XamarinApiCallback).
	/// </summary>
	public sealed class CallbackReceiver : XamarinApiCallback
	{
		public CallbackReceiver(Action<string, string, string> received)
		{
			m_received = received;
		}

		[Export("handleCallback")]
		public override void HandleCallback(string api, string method, string request) => m_received(api, method, request);

		readonly Action<string, string, string> m_received;
	}

	/// <summary>
	/// The host's receiver of one response (the Java side of Android.Api's XamarinApiResponse).
	/// </summary>
	public sealed class ResponseReceiver : XamarinApiResponse
	{
		public ResponseReceiver(Action<string> received)
		{
			m_received = received;
		}

		[Export("success")]
		public override void Success(string result) => m_received(result);

		readonly Action<string> m_received;
	}

	/// <summary>
	/// The host's receiver of log lines (the Java side of Android.Api's XamarinLogCallback).
	/// </summary>
	public sealed class LogReceiver : XamarinLogCallback
	{
		public LogReceiver(TextWriter output)
		{
			m_output = output;
		}

		[Export("handleCallback")]
		public override void HandleCallback(string level, string message)
		{
			lock (m_output)
				m_output.WriteLine("log " + level + " " + message);
		}

		readonly TextWriter m_output;
	}
}
