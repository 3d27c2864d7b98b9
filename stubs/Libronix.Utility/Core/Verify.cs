// Stands in for Libronix.Utility.Verify (outside utility library): run-time checks that throw when broken.
using System;

namespace Libronix.Utility
{
	public static class Verify
	{
		public static void IsTrue(bool condition)
		{
			if (!condition)
				throw new InvalidOperationException("Verify.IsTrue failed.");
		}

		public static void IsFalse(bool condition)
		{
			if (condition)
				throw new InvalidOperationException("Verify.IsFalse failed.");
		}

		public static void IsNotNull(object value)
		{
			if (value == null)
				throw new InvalidOperationException("Verify.IsNotNull failed.");
		}
	}
}
