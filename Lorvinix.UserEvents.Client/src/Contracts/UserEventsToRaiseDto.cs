using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lorvinix.UserEvents.Contracts.Json
{
	/// <summary>
	/// The names of the events to raise for the user.
	/// </summary>
	public sealed class UserEventsToRaiseDto
	{
		[JsonProperty("events")]
		public IReadOnlyList<string> Events { get; set; }
	}
}
