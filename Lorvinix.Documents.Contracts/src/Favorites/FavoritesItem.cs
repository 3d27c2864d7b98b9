using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace Lorvinix.Documents.Contracts.Favorites
{
	/// <summary>
	/// The response item for requesting a user's favorites tree
	/// </summary>
	public class FavoritesItem
	{
		/// <summary>
		/// The ID of this favorites item
		/// </summary>
		[JsonProperty("id")]
		public Guid Id { get; set; }

		/// <summary>
		/// User-provided title of this favorites item.
		/// </summary>
		[JsonProperty("title")]
		public string Title { get; set; }

		/// <summary>
		/// A command string representing this favorite's command to launch an 
		/// app or particular feature of an app.
		/// </summary>
		[JsonProperty("command")]
		public string Command { get; set; }

		/// <summary>
		/// A resource Id representing this favorite's resource to launch an
		/// resource in an app.
		/// </summary>
		[JsonProperty("resourceId")]
		public string ResourceId { get; set; }

		/// <summary>
		/// The modified date of this favorites item.
		/// </summary>
		[JsonProperty("mod")]
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset ModifiedDate { get; set; }

		/// <summary>
		/// The set of child items in this favorite item.
		/// This property is only set on items corresponding to folders. It will 
		/// not ever exist on items corresponding to other types of items.
		/// </summary>
		[JsonProperty("items")]
		public ReadOnlyCollection<FavoritesItem> Items { get; set; }
	}
}
