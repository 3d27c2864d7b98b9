// Stands in for Libronix.Utility.IHasEquivalence<T> (outside utility library): value equivalence.
namespace Libronix.Utility
{
	public interface IHasEquivalence<T>
	{
		bool IsEquivalentTo(T other);
	}
}
