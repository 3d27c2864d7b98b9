// Stand-in for the Android host's binding surface (Mono.Android: Java.Lang.Object and Java.Lang.String), which
// can't be had off the phone. Each object gets a handle in an in-process table that stands in for the JVM's
// references, so 001's generated bindings can look up and call their exported methods through JNIEnv.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Object()
		{
			Handle = JNIEnv.NewGlobalRef(this);
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; private set; }

		protected virtual IntPtr ThresholdClass => JNIEnv.GetObjectClass(Handle);

		protected virtual Type ThresholdType => GetType();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (Handle != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(Handle);
			Handle = IntPtr.Zero;
		}
	}

	public sealed class String : Object
	{
		public String(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value;

		private readonly string m_value;
	}
}
