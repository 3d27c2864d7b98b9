/*
 * Holds the on/off and expanded state for inline interlinear display, plus a titled on/off
 * preference for each display part.
 */
using System.Collections.ObjectModel;

namespace TalsaRex.v1.Models
{
	public sealed class InlineInterlinearDisplayOptionsDto
	{
		public bool IsEnabled { get; set; }
		public bool IsExpanded { get; set; }
		public ReadOnlyCollection<InlineInterlinearDisplayPartPreferenceDto> DisplayParts;
	}

	public sealed class InlineInterlinearDisplayPartPreferenceDto
	{
		public string Title { get; set; }
		public bool IsEnabled { get; set; }
	}
}
