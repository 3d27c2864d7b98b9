/*
 * Adds the JSON output settings the client uses to serialize posted events.
 */
using Libronix.Utility.Json;
using Libronix.Utility.Json.Web;

namespace Lorvinix.UserEvents.Client
{
    public sealed class UserEventServiceClientSettings : JsonWebServiceClientSettings
    {
        public JsonOutputSettings JsonOutputSettings { get; set; }
    }
}
