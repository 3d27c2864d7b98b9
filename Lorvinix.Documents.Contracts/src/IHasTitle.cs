/*
 * Lets code read and set a title without knowing the concrete item type.
 */
namespace Lorvinix.Documents.Contracts
{
	public interface IHasTitle
	{
		string Title{ get; set; }
	}
}
