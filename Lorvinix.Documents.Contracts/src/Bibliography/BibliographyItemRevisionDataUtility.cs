using Lorvinix.Documents.Contracts.ItemRevisions;

namespace Lorvinix.Documents.Contracts.Bibliography
{
	public static class BibliographyItemRevisionDataUtility
	{
		/// <summary>
		/// Returns the item revision ID (ID and revision) of this bibliography item revision.
		/// </summary>
		public static ItemRevisionId GetRevisionId(this BibliographyItemRevisionData data)
		{
			// Same result as GetItemRevisionId on the instance; throws on null data.
			return new ItemRevisionId { Id = data.Id, Revision = data.Revision };
		}
	}
}
