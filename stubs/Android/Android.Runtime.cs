// Stand-in for the Android host's binding surface (Mono.Android: Android.Runtime), which can't be had off the phone.
// JNIEnv keeps an in-process table of references in place of the JVM: a reference names an object or a class, a
// method id names an exported method, and CallVoidMethod calls the method that [Export] names with the arguments'
// values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Java.Interop;

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	public struct JValue
	{
		public JValue(Java.Lang.Object value)
		{
			Value = value;
		}

		public Java.Lang.Object Value { get; }
	}

	public static class JNIEnv
	{
		public static IntPtr NewGlobalRef(object target)
		{
			IntPtr handle = new IntPtr(Interlocked.Increment(ref s_nextHandle));
			lock (s_refs)
				s_refs[handle] = target;
			return handle;
		}

		public static IntPtr NewGlobalRef(IntPtr reference) => NewGlobalRef(Resolve(reference));

		public static void DeleteGlobalRef(IntPtr reference)
		{
			lock (s_refs)
				s_refs.Remove(reference);
		}

		public static void DeleteLocalRef(IntPtr reference) => DeleteGlobalRef(reference);

		public static IntPtr GetObjectClass(IntPtr reference) => NewGlobalRef(Resolve(reference).GetType());

		public static IntPtr GetMethodID(IntPtr classRef, string name, string signature)
		{
			Type type = (Type) Resolve(classRef);
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.GetCustomAttributes<ExportAttribute>(true).Any(a => a.Name == name) ||
					x.GetBaseDefinition().GetCustomAttributes<ExportAttribute>(true).Any(a => a.Name == name));
			if (method == null)
				throw new MissingMethodException(type.FullName, name + signature);
			return NewGlobalRef(method);
		}

		public static void CallVoidMethod(IntPtr reference, IntPtr methodId, params JValue[] args)
		{
			MethodInfo method = (MethodInfo) Resolve(methodId);
			method.Invoke(Resolve(reference), args.Select(x => (object) x.Value?.ToString()).ToArray());
		}

		private static object Resolve(IntPtr reference)
		{
			lock (s_refs)
			{
				if (!s_refs.TryGetValue(reference, out object target))
					throw new ArgumentException("Invalid JNI reference.", nameof(reference));
				return target;
			}
		}

		private static readonly Dictionary<IntPtr, object> s_refs = new Dictionary<IntPtr, object>();
		private static long s_nextHandle;
	}
}
