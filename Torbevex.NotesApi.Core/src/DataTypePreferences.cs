using System.Collections.Generic;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The user's preferred Bible data types and the books they cover, used to sort and match references.
	/// </summary>
	public sealed class DataTypePreferences
	{
		public IReadOnlyList<string> BibleDataTypes { get; set; }

		public IReadOnlyList<int> BibleBooks { get; set; }
	}
}
