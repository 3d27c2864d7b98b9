using System.ComponentModel.DataAnnotations;
using Torbevex.NotesApi.Core.Data;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Specifies text ranges for which reference milestone data should be returned.
	/// </summary>
	public sealed class TextRangeRequest
	{
		/// <summary>
		/// Gets or sets the resource ID for this location.
		/// </summary>
		[Required]
		[Ascii(ErrorMessage = "Ascii")]
		[StringLength(256, ErrorMessage = "Length")]
		public string ResourceId { get; set; }

		/// <summary>
		/// Gets or sets the resource version for this location.
		/// </summary>
		[Ascii(ErrorMessage = "Ascii")]
		[StringLength(256, ErrorMessage = "Length")]
		public string ResourceVersion { get; set; }

		/// <summary>
		/// Gets or sets the character offset within the resource for this location.
		/// </summary>
		[Range(0, int.MaxValue, ErrorMessage = "Range")]
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// Gets or sets the character length within the resource for this location.
		/// </summary>
		[Range(1, int.MaxValue, ErrorMessage = "Range")]
		public int? IndexedLength { get; set; }

		/// <summary>
		/// Gets or sets the indexed version for this location.
		/// </summary>
		[Ascii(ErrorMessage = "Ascii")]
		[StringLength(20, ErrorMessage = "Length")]
		public string IndexedVersion { get; set; }

		/// <summary>
		/// Gets or sets the text within the resource for this location.
		/// </summary>
		public string Saved { get; set; }

		/// <summary>
		/// Gets or sets the arbitrary value for this location.
		/// </summary>
		[Ascii(ErrorMessage = "Ascii")]
		[StringLength(100, ErrorMessage = "Length")]
		public string InputId { get; set; }
	}

	/// <summary>
	/// Represents the reference milestone data returned for a text range.
	/// </summary>
	public sealed class TextRangeResponse
	{
		/// <summary>
		/// Gets or sets the resource ID for this location.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// Gets or sets the resource version for this location.
		/// </summary>
		public string ResourceVersion { get; set; }

		/// <summary>
		/// Gets or sets the character offset within the resource for this location.
		/// </summary>
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// Gets or sets the character length within the resource for this location.
		/// </summary>
		public int? IndexedLength { get; set; }

		/// <summary>
		/// Gets or sets the reference milestone name.
		/// </summary>
		public string Reference { get; set; }
	}
}
