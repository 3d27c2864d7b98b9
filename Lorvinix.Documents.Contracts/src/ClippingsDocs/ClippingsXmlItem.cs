/*
 * Wraps a read-only list of clippings item revisions in one object.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	public sealed class ClippingsXmlItem
	{
		public ReadOnlyCollection<ClippingsItemRevisionData> Items { get; set; }
	}
}
