/*
 * Implements the shared native interop interface by forwarding each call unchanged, through
 * P/Invoke, to functions exported by a native shared library. Every string parameter is marshalled
 * as a null-terminated ANSI C string (LPStr). The wrapper keeps no state of its own, so any
 * required order between Initialize, CreateApiForUser, HandleRequest and Uninitialize is up to the
 * native side.
 */
using System;
using System.Runtime.InteropServices;

namespace Android.Api
{
	public class XamarinApiNative : Shared.Api.IXamarinApiNativeInterop
	{
		public void Initialize(string lrSystemPath)
		{
			NativeMethods.InitializeXamarinApi(lrSystemPath);
		}

		public void Uninitialize()
		{
			NativeMethods.UninitializeXamarinApi();
		}

		public void CreateApiForUser(string userId, string licensesPath)
		{
			NativeMethods.CreateApiForUser(userId, licensesPath);
		}

		public string HandleRequest(string method, string jsonData)
		{
			return NativeMethods.HandleRequest(method, jsonData);
		}

		/// <summary>
		/// Returns the native success flag; buffer and length come back as raw pointer-sized
		/// values, so the bytes stay in unmanaged memory and must be read with something like
		/// Marshal.Copy.
		/// </summary>
		public bool ReadBaggageFile(string resourceFilePath, string baggageFilePath, out IntPtr buffer, out IntPtr length)
		{
			return NativeMethods.ReadBaggageFile(resourceFilePath, baggageFilePath, out buffer, out length);
		}

		/// <summary>
		/// The only release entry point exposed here for native memory, such as a buffer from
		/// ReadBaggageFile.
		/// </summary>
		public void FreeByteArray(IntPtr ptr)
		{
			NativeMethods.FreeByteArray(ptr);
		}

		private static class NativeMethods
		{
			[DllImport("libXamarinApiNative.so")]
			public static extern void InitializeXamarinApi([In] [MarshalAs(UnmanagedType.LPStr)] string lrSystemPath);

			[DllImport("libXamarinApiNative.so")]
			public static extern void UninitializeXamarinApi();

			[DllImport("libXamarinApiNative.so")]
			public static extern void CreateApiForUser([In] [MarshalAs(UnmanagedType.LPStr)] string userId,
				[In] [MarshalAs(UnmanagedType.LPStr)] string licensesPath);

			/// <summary>
			/// For an LPStr return, the marshaller copies the native string into a managed string
			/// and then frees the native one.
			/// </summary>
			[DllImport("libXamarinApiNative.so")]
			[return: MarshalAs(UnmanagedType.LPStr)]
			public static extern string HandleRequest([In] [MarshalAs(UnmanagedType.LPStr)] string method,
				[In] [MarshalAs(UnmanagedType.LPStr)] string jsonData);

			/// <summary>
			/// Marshalled as a 4-byte BOOL, so any nonzero native int reads as true.
			/// </summary>
			[DllImport("libXamarinApiNative.so")]
			[return: MarshalAsAttribute(UnmanagedType.Bool)]
			public static extern bool ReadBaggageFile([In] [MarshalAs(UnmanagedType.LPStr)] string resourceFilePath,
				[In] [MarshalAs(UnmanagedType.LPStr)] string baggageFilePath, out IntPtr buffer, out IntPtr length);

			[DllImport("libXamarinApiNative.so")]
			public static extern void FreeByteArray([In] IntPtr ptr);
		}
	}
}
