/*
 * Top-level markup response: an optional Error, optional MarkupsAndIds, and markup sets for each
 * text range.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace TalsaRex.v1.Models.LibApi
{
	public sealed class VisualFilterMarkupsCollectionDto
	{
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Error { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<VisualFilterMarkupsDto> MarkupsAndIds { get; set; }
		public ReadOnlyCollection<VisualFilterMarkupTextRangesDto> MarkupTextRanges { get; set; }
	}

	/// <summary>
	/// Offset and Length copy one requested range; MarkupsAndIds holds one entry for each note kind
	/// found intersecting it.
	/// </summary>
	public sealed class VisualFilterMarkupTextRangesDto
	{
		public int Offset { get; set; }
		public int Length { get; set; }
		public ReadOnlyCollection<VisualFilterMarkupsDto> MarkupsAndIds { get; set; }
	}
}
