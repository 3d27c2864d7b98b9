/*
 * Describes one node of a user's visual filter tree, which may hold child nodes of the same type.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Torbevex.Services.MelvaRix.Models;
using Libronix.Utility;

namespace TalsaRex.v1.Models
{
	public sealed class UserVisualFilterDto
	{
		public string DisplayName { get; set; }
		public string Name { get; set; }
		public ReadOnlyCollection<string> Path { get; set; }
		public bool IsEnabled { get; set; }
		public bool? IsCollapsed { get; set; }
		public ReadOnlyCollection<UserVisualFilterDto> Children { get; set; }
		public bool? IsPseudoGroup { get; }

		/// <summary>
		/// Looks up the data for kind, turns each element of its path (with isChild passed to
		/// GetPath) into a string, and copies IsPseudoGroup, which has no setter. Names, flags and
		/// children are left for the caller to set.
		/// </summary>
		public UserVisualFilterDto(UserVisualFilterKind kind, bool isChild = false)
		{
			var visualFilterData = VisualFilterHelper.GetVisualFilterData(kind);

			Path = VisualFilterHelper.GetPath(visualFilterData, isChild)
				.Select(x => x.ToString()).ToReadOnlyCollection();
			IsPseudoGroup = visualFilterData.IsPseudoGroup;
		}
	}
}
