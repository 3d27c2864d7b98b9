using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Libronix.Utility;
using Libronix.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Resources
{
	public sealed class ResourcePreferences
	{
		private readonly PreferencesSource m_userPreferences;
		private readonly string m_resourceId;

		/// <summary>
		///     Construct the preferences source to be tied to the given resource ID.
		/// </summary>
		/// <param name="userPreferences">Fully rooted preferences singleton for the logged on user.</param>
		/// <param name="resourceId">The resource ID to be used to key off of while setting/getting preferences.</param>
		public ResourcePreferences(PreferencesSource userPreferences, string resourceId)
		{
			// Empty IDs are refused because every preference is stored under the resource ID.
			if (string.IsNullOrEmpty(resourceId))
			{
				throw new ArgumentException("Resource ID must not be null or empty.", "resourceId");
			}

			m_userPreferences = userPreferences;
			m_resourceId = resourceId;
		}

		public Preference<ResourceNavigationPosition> Position
		{
			get { return ResourcePreferencesSource.OpenPreference<ResourceNavigationPosition>("Position"); }
		}

		/// <summary>
		/// One saved media position per article within this resource.
		/// </summary>
		public Preference<int> GetMediaPosition(string articleId)
		{
			// Empty article IDs are refused because the article ID forms part of the preference
			// key.
			if (string.IsNullOrEmpty(articleId))
			{
				throw new ArgumentException("article id cannot be null or just whitespace", "articleId");
			}

			return ResourcePreferencesSource.OpenPreference<int>("MediaPosition", articleId);
		}

		/// <summary>
		/// Which rows of the reverse interlinear are displayed.
		/// </summary>
		public Preference<HashSet<TextAlignmentCellRowKind>> VisibleReverseInterlinearRows
		{
			get { return ResourcePreferencesSource.OpenPreference<HashSet<TextAlignmentCellRowKind>>("VisibleReverseInterlinearRows"); }
		}

		// True if the user has customized inline display settings for this document; otherwise,
		// settings specified by the documents authoring tool are used.
		public Preference<bool?> IsInlineDisplayOptionsEnabled
		{
			get { return ResourcePreferencesSource.OpenPreference<bool?>("IsInlineDisplayOptionsEnabled"); }
		}

		// True if inline display options dropdown is currently expanded.
		public Preference<bool?> IsInlineDisplayOptionsExpanded
		{
			get { return ResourcePreferencesSource.OpenPreference<bool?>("IsInlineDisplayOptionsExpanded"); }
		}

		// User overrides for reader edition inline display options specified in the parameters
		public Preference<ReadOnlyDictionary<string, bool>> InlineDisplayOptions
		{
			get { return ResourcePreferencesSource.OpenPreference<ReadOnlyDictionary<string, bool>>("InlineDisplayOptions"); }
		}

		// Notice that this parameter contains multiple items.
		public Preference<ReadersEditionInterlinearPreference> ReadersEditionInterlinear
		{
			get { return ResourcePreferencesSource.OpenPreference<ReadersEditionInterlinearPreference>("ReadersEditionInterlinear"); }
		}

		public Preference<ReadOnlyCollection<VisualBookmarkPreference>> VisualBookmarks
		{
			get { return ResourcePreferencesSource.OpenPreference<ReadOnlyCollection<VisualBookmarkPreference>>("VisualBookmarks"); }
		}

		public Preference<Narrator> Narrator
		{
			// Narrator and ShowWordIndicator share the Narration group under this resource.
			get { return ResourcePreferencesSource.OpenPreference<Narrator>("Narration", "Narrator"); }
		}

		public Preference<bool?> ShowWordIndicator
		{
			get { return ResourcePreferencesSource.OpenPreference<bool?>("Narration", "ShowWordIndicator"); }
		}

		public Preference<ReadOnlyCollection<InlineSearchHistoryItemPreference>> InlineSearchHistoryItems
		{
			get { return ResourcePreferencesSource.OpenPreference<ReadOnlyCollection<InlineSearchHistoryItemPreference>>("InlineSearchHistoryItems"); }
		}

		// This will allow the caller save any arbitrary element `id` / `name` and the parameter will be created as a bool
		public Preference<bool> IsToggleExpanded(string toggleId)
		{
			// Each toggle ID gets its own key under IsToggleExpanded, so any number of toggles can
			// be stored without new properties.
			return ResourcePreferencesSource.OpenPreference<bool>("IsToggleExpanded", toggleId);
		}

		public Preference<bool?> IsInlineSearchPaneVisible
		{
			get { return ResourcePreferencesSource.OpenPreference<bool?>("IsInlineSearchPaneVisible"); }
		}

		public Preference<string> DiagramSkinKind
		{
			get { return ResourcePreferencesSource.OpenPreference<string>("DiagramSkinKind"); }
		}

		public Preference<string> MediaColor
		{
			get { return ResourcePreferencesSource.OpenPreference<string>("MediaColor"); }
		}

		public Preference<bool?> IsContinuousPlayOn
		{
			get { return ResourcePreferencesSource.OpenPreference<bool?>("IsContinuousPlayOn"); }
		}

		public Preference<ReadOnlyCollection<string>> RecentGuestProviders
		{
			get { return ResourcePreferencesSource.OpenPreference<ReadOnlyCollection<string>>("RecentGuestProviders"); }
		}

		public Preference<ReadOnlyCollection<string>> SavedGuestProviders
		{
			get { return ResourcePreferencesSource.OpenPreference<ReadOnlyCollection<string>>("SavedGuestProviders"); }
		}

		/// <summary>
		/// Scopes every preference to Resource and this resource ID; opened afresh on each access,
		/// so the constructor does not touch the user preferences.
		/// </summary>
		private PreferencesSource ResourcePreferencesSource
		{
			get { return m_userPreferences.SelectPreferences("Resource", m_resourceId); }
		}
	}
}
