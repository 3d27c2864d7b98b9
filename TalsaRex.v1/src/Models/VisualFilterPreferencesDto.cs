/*
 * Names one visual filter with its optional collapsed and enabled states.
 */
namespace TalsaRex.v1.Models
{
	public sealed class VisualFilterPreferencesDto
	{
		public string Name { get; set; }
		public bool? IsCollapsed { get; set; }
		public bool? IsEnabled { get; set; }
	}
}
