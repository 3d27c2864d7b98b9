/*
 * Holds the on/off state for a visual filter plus a list of exception strings, and both JSON
 * fields are written even when false or null.
 */
#region Usings

using System.Collections.ObjectModel;
using Newtonsoft.Json;

#endregion

namespace Lorvinix.Documents.Contracts.UserVisualFilterPreferences
{
    public class UserVisualFilterPreference
    {
         [JsonProperty("enabled", DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsEnabled { get; set; }

        [JsonProperty("exceptions", NullValueHandling = NullValueHandling.Include)]
        public ReadOnlyCollection<string> Exceptions { get; set; }
    }
}
