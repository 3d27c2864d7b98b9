// Stands in for Libronix.Utility.EventHandlerUtility (outside utility library): raising events that may have no handlers.
using System;

namespace Libronix.Utility
{
	public static class EventHandlerUtility
	{
		public static void Raise(this EventHandler handler, object sender) => handler?.Invoke(sender, EventArgs.Empty);

		public static void Raise<T>(this EventHandler<T> handler, object sender, T args) where T : EventArgs => handler?.Invoke(sender, args);

		public static void Raise<T>(this EventHandler<GenericEventArgs<T>> handler, object sender, T value) => handler?.Invoke(sender, new GenericEventArgs<T>(value));
	}
}
