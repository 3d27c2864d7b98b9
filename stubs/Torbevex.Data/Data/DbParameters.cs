// Stand-in for Torbevex.Data's DbParameters (outside data-access library): named command parameters.
using System.Collections.Generic;
using System.Linq;

namespace Torbevex.Data
{
	public sealed class DbParameters
	{
		public static DbParameters Create(IEnumerable<(string Name, object Value)> parameters) =>
			new DbParameters((parameters ?? Enumerable.Empty<(string, object)>()).ToList());

		public static readonly DbParameters Empty = new DbParameters(new List<(string, object)>());

		internal IReadOnlyList<(string Name, object Value)> Items { get; }

		private DbParameters(IReadOnlyList<(string Name, object Value)> items) => Items = items;
	}
}
