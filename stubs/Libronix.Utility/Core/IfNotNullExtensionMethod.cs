// Stands in for Libronix.Utility.IfNotNullExtensionMethod (outside utility library): null-propagating calls.
using System;

namespace Libronix.Utility
{
	public static class IfNotNullExtensionMethod
	{
		public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> func) where T : class => value == null ? default : func(value);

		public static TResult IfNotNull<T, TResult>(this T? value, Func<T, TResult> func) where T : struct => value.HasValue ? func(value.Value) : default;

		public static void IfNotNull<T>(this T value, Action<T> action) where T : class
		{
			if (value != null)
				action(value);
		}

		public static void IfNotNull<T>(this T? value, Action<T> action) where T : struct
		{
			if (value.HasValue)
				action(value.Value);
		}
	}
}
