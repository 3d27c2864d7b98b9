using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Settings for the UpdateAnchors API.
	/// </summary>
	public sealed class UpdateAnchorsSettings
	{
		/// <summary>
		/// Gets or sets the list of NoteIds.
		/// </summary>
		[MaxLength(1000, ErrorMessage = "MaxLength")]
		[Required(ErrorMessage = "Required")]
		public IReadOnlyList<string> NoteIds { get; set; }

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
