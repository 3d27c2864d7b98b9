// Stand-in for the Android host's binding surface (Mono.Android: Java.Interop.ExportAttribute), which can't be had
// off the phone. JNIEnv's stand-in finds exported methods by this name.
using System;

namespace Java.Interop
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
