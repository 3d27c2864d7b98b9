// Stand-in for the Android host's binding surface (Mono.Android: Java.Lang.Object and Java.Lang.String), which
// can't be had off the phone. Each object gets a handle in an in-process table that stands in for the JVM's
// references, so Android.Api's generated bindings can look up and call their exported methods through JNIEnv.
using System;
using System.Reflection;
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
			// A reference that is not handed over is not ours to delete: the wrapper takes its own.
			Handle = transfer == JniHandleOwnership.DoNotTransfer ? JNIEnv.NewGlobalRef(handle) : handle;
		}

		/// <summary>
		/// Wraps a reference that Java hands over in its managed binding: for an abstract binding class, the
		/// generated invoker next to it ("&lt;class&gt;Invoker"), whose methods call the object's through JNIEnv.
		/// </summary>
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : Object
		{
			Type type = typeof(T);
			if (type.IsAbstract)
				type = type.Assembly.GetType(type.FullName + "Invoker", true);
			return (T) Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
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
