// Stands in for Libronix.Utility's IHasEquivalence<T> (outside utility library): a type that can say whether
// another instance has the same content.
namespace Libronix.Utility
{
	/// <summary>
	/// Implemented by types whose instances can be compared for equivalent content.
	/// </summary>
	public interface IHasEquivalence<T>
	{
		/// <summary>
		/// Returns true if the other instance has content equivalent to this one.
		/// </summary>
		bool IsEquivalentTo(T other);
	}
}
