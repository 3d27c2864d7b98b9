using System;

namespace Shared.Api
{
	/// <summary>
	/// Contract for the native engine: Initialize comes first, and CreateApiForUser must run before
	/// requests that need the user's licences.
	/// </summary>
	public interface IXamarinApiNativeInterop
	{
		/// <summary>
		/// Initialized native API functions.
		/// </summary>
		/// <param name="lrSystemPath">Path where all <c>.lrl</c> resources are stored.</param>
		void Initialize(string lrSystemPath);

		/// <summary>
		/// Reverses Initialize, so no other member of this interface should be called after it.
		/// </summary>
		void Uninitialize();

		/// <summary>
		/// Activates libronix for a user
		/// </summary>
		/// <param name="userId">Logged in user</param>
		/// <param name="licensesPath">Path to the user's licenses.db file</param>
		void CreateApiForUser(string userId, string licensesPath);

		/// <summary>
		/// Process a request.
		/// </summary>
		/// <param name="method">The method name, which must match the schema.</param>
		/// <param name="jsonData">The serialized JSON data for the request.</param>
		string HandleRequest(string method, string jsonData);

		/// <summary>
		/// Reads a baggage file from disk.
		/// </summary>
		/// <param name="resourceFilePath">"full path to the resource file, i.e. c:\libronix\system\mystuff.lrw,"</param>
		/// <param name="baggageFilePath">"full path to the stream to open, i.e. mystuff.lrw/[Resource Information].lrserver,"</param>
		/// <param name="buffer">The buffer.</param>
		/// <param name="length">The length.</param>
		/// <returns><c>true</c> when succesful.</returns>
		bool ReadBaggageFile(string resourceFilePath, string baggageFilePath, out IntPtr buffer, out IntPtr length);

		/// <summary>
		/// Frees unmanaged memory on the native side.
		/// </summary>
		/// <param name="ptr">The unmanaged pointer to byte array.</param>
		void FreeByteArray(IntPtr ptr);
	}
}
