using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Request settings for the backend service to used for the UpdateAnchors function.
	/// </summary>
	public sealed class UpdateAnchorsRepositorySettings
	{
		/// <summary>
		/// Gets or sets the list of NoteIds.
		/// </summary>
		public IReadOnlyList<long> NoteIds { get; set; }

		/// <summary>
		/// Gets or sets the partition index of the notes.
		/// </summary>
		[Range(0, 0x7FFFFFF, ErrorMessage = "Range")]
		public int? PartitionIndex { get; set; }

		/// <summary>
		/// Gets or sets the total number of partitions.
		/// </summary>
		[Range(1, 0x7FFFFFF, ErrorMessage = "Range")]
		public int? PartitionCount { get; set; }
	}
}
