/*
 * Pairs a resource id with the user's visual filter tree for it.
 */
using System.Collections.ObjectModel;

namespace TalsaRex.v1.Models
{
	public sealed class ResourceVisualFiltersDto
	{
		public string ResourceId { get; set; }
		public ReadOnlyCollection<UserVisualFilterDto> VisualFilters { get; set; }
	}
}
