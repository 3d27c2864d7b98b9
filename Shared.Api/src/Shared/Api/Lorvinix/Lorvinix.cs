using System;

namespace Shared.Api.Lorvinix
{
	/// <summary>Specifies the extent of an article to save.</summary>
	public enum ResourceArticleExtent
	{
		/// <summary>Save the whole range between the start and end positions.</summary>
		All,

		/// <summary>Save the visible or formatted resource article.</summary>
		Display,
	}

	/// <summary>Options that affect how a resource is saved.</summary>
	[Flags]
	internal enum LorvinixResourceSaveToStringOptions
	{
		/// <summary>No additional options.</summary>
		None,

		/// <summary>Do not save resource information or other non-article content.</summary>
		OmitResourceInfo,
	}
}
