// Stands in for Libronix.DigitalLibrary.NotesTool.NotesToolManagerSettings (outside digital library): what the notes
// tool of one signed-in user is built from.
using System;
using System.Collections.Generic;
using Libronix.Utility.Data;
using Torbevex.NotesApi.Core;

namespace Libronix.DigitalLibrary.NotesTool
{
	public sealed class NotesToolManagerSettings
	{
		/// <summary>
		/// The signed-in user; the notes database belongs to this user.
		/// </summary>
		public int UserId { get; set; }

		/// <summary>
		/// Names the folder that holds the user's notes database.
		/// </summary>
		public IConnectorProviderFactory ConnectorProviderFactory { get; set; }

		/// <summary>
		/// Gives display labels of resource ids (resource id to label).
		/// </summary>
		public Func<IReadOnlyList<string>, Dictionary<string, string>> GetResourceLabels { get; set; }

		/// <summary>
		/// The digital library the notes anchor into.
		/// </summary>
		public INotesDigitalLibraryService NotesDigitalLibraryService { get; set; }
	}
}
