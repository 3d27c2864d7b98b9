using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lorvinix.UserEvents.Contracts.Json
{
	/// <summary>
	/// The user's events, by event name, as the user events service returns them.
	/// </summary>
	public sealed class UserEventsDto
	{
		[JsonProperty("events")]
		public IReadOnlyDictionary<string, UserEventDto> Events { get; set; }
	}
}
