using Newtonsoft.Json;
using System;

namespace Lorvinix.Documents.Contracts.Favorites
{
	/// <summary>
	/// The request type for creating a favorite
	/// </summary>
	public class CreateFavoriteRequest
	{
		/// <summary>
		/// User-provided title of the new favorite.
		/// </summary>
		[JsonProperty("title")]
		public string Title { get; set; }

		/// <summary>
		/// A command string representing the app launch command.
		/// </summary>
		[JsonProperty("command")]
		public string Command { get; set; }

		/// <summary>
		/// A resource Id representing the resource launch command.
		/// </summary>
		[JsonProperty("resourceId")]
		public string ResourceId { get; set; }

		/// <summary>
		/// The ID of the new favorite's parent.
		/// </summary>
		[JsonProperty("parentId")]
		public Guid? ParentId { get; set; }

		/// <summary>
		/// The ID of the new favorite's subsequent item.
		/// Null if last sibling.
		/// </summary>
		[JsonProperty("nextId")]
		public Guid? NextId { get; set; }
	}
}
