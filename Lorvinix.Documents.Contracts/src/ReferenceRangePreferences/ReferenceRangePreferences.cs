/*
 * Exposes the user's own reference ranges, each a title plus reference strings, as one preference
 * named "UserDefined" inside the "ReferenceRanges" section of a preferences source.
 */
using Libronix.Utility.Preferences;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Lorvinix.Documents.Contracts.ReferenceRangePreferences
{
	public class ReferenceRangePreferences
	{
		public ReferenceRangePreferences(PreferencesSource preferencesSource)
		{
			m_preferencesSource = preferencesSource.SelectPreferences("ReferenceRanges");
		}

		public Preference<ReadOnlyCollection<UserDefinedReferenceRange>> UserDefinedReferenceRanges
		{
			// Each access opens the preference again; the instance caches nothing beyond the
			// selected section.
			get { return m_preferencesSource.OpenPreference<ReadOnlyCollection<UserDefinedReferenceRange>>("UserDefined"); }
		}

		private readonly PreferencesSource m_preferencesSource;
	}

	public class UserDefinedReferenceRange
	{
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> References { get; set; }
	}
}
