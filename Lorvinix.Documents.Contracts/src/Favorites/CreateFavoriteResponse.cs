using Newtonsoft.Json;
using System;

namespace Lorvinix.Documents.Contracts.Favorites
{
	/// <summary>
	/// The response item for creating a favorite
	/// </summary>
	public class CreateFavoriteResponse
	{
		/// <summary>
		/// The ID of the new favorite.
		/// </summary>
		[JsonProperty("id")]
		public Guid Id { get; set; }
	}
}
