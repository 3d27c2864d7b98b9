// Stands in for Lorvinix.Sync.V3.MergeTriple<T> (outside sync library): the three-way merge of the V3 sync
// items, the same merge as Lorvinix.Sync.MergeTriple<T>.
namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// The original value and two changed values of one V3 item, to be merged.
	/// </summary>
	public sealed class MergeTriple<T> : Lorvinix.Sync.MergeTriple<T>
	{
	}
}
