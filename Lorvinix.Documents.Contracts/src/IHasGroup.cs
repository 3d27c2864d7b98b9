/*
 * Lets code read and set a group id on any implementing type.
 */
namespace Lorvinix.Documents.Contracts
{
	public interface IHasGroup
	{
		string GroupId{ get; set; }
	}
}
