// Stands in for Libronix.Utility.GenericEventArgs<T> (outside utility library).
using System;

namespace Libronix.Utility
{
	public class GenericEventArgs<T> : EventArgs
	{
		public GenericEventArgs(T value)
		{
			Value = value;
		}

		public T Value { get; }
	}
}
