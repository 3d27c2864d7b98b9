// Stands in for Libronix.DigitalLibrary.ResourceMarkupGroup (outside library): several markups drawn together.
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Libronix.DigitalLibrary
{
	public sealed class ResourceMarkupGroup : ResourceMarkup
	{
		internal ResourceMarkupGroup(XElement element)
		{
			Items = element.Elements().Select(Create).ToList().AsReadOnly();
		}

		public ReadOnlyCollection<ResourceMarkup> Items { get; }
	}
}
