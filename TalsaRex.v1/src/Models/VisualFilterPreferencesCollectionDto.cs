/*
 * Wraps a list of per-filter preference entries for serialization.
 */
using System.Collections.ObjectModel;

namespace TalsaRex.v1.Models
{
	public sealed class VisualFilterPreferencesCollectionDto
	{
		public ReadOnlyCollection<VisualFilterPreferencesDto> VisualFilterPreferences { get; set; }
	}
}
