using System;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.UserEvents.Contracts.Json
{
	/// <summary>
	/// One user event: its revision changes each time the event is raised.
	/// </summary>
	public sealed class UserEventDto
	{
		[JsonProperty("revision")]
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Revision { get; set; }
	}
}
