using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Torbevex.NotesApi.v1;
using Torbevex.Services.MelvaRix.Models;
using Libronix.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalsaRex.v1
{
	public sealed class MarkupData
	{
		public MarkupData(NotesMarkupDto markup, NoteKind noteKind, NoteStyleDto style)
		{
			m_markup = markup;
			m_noteKind = noteKind;
			m_style = style;
		}

		/// <summary>
		/// These properties unwrap nullable values on every read and throw if the underlying markup
		/// has no offset or length.
		/// </summary>
		public int Offset => m_markup.Offset.Value;
		public int Length => m_markup.Length.Value;
		public string NoteId => m_markup.NoteId;
		public NoteKind NoteKind => m_noteKind;
		public NoteStyleDto Style => m_style;

		public bool Intersects(NotesMarkupRangeDto range)
		{
			// Offset and Length are read with .Value, so a markup or range whose offset or length
			// is null throws InvalidOperationException here rather than reporting no overlap.
			return Intersect(m_markup.Offset.Value, m_markup.Length.Value, range.Offset.Value, range.Length.Value);
		}

		#region private methods

		static bool Intersect(int markupOffset, int markupLength, int rangeOffset, int rangeLength)
		{
			// A range with zero length still counts as intersecting when the markup starts exactly
			// at its offset, because the first condition is strict but the second clause accepts
			// markupOffset >= rangeOffset. Example: markup 10..15 and range offset 12, length 5
			// intersect since 10 < 17 and 15 > 12; markup 17..20 does not, since 17 < 17 fails.
			// Markup that merely touches the range end is excluded, and a zero-length markup
			// counts only if its offset lies inside the range.
			return markupOffset < rangeOffset + rangeLength && (markupOffset >= rangeOffset || markupOffset + markupLength > rangeOffset);
		}

		#endregion

		#region private fields

		readonly NotesMarkupDto m_markup;
		readonly NoteKind m_noteKind;
		readonly NoteStyleDto m_style;

		#endregion
	}

	/// <summary>Provides support for the lorvinix-melvarix-json protocol.</summary>
	public static class MelvaRixUriUtility
	{
		/// <summary>Indicies of UI events so special actions can be performed based on them.</summary>
		public enum EventSource
		{
			MouseLeftButtonUp,
			MouseMove,
			TapTouch
		}

		/// <summary>Combines several json uris into a single json uri.</summary>
		/// <param name="uris">The list of uris to combine.</param>
		/// <returns>The combined uris.</returns>
		public static Uri CombineUris(params Uri[] uris)
		{
			// The params array is serialized as is; a null array produces a null CombinedUris
			// value, and each Uri is written as its string form.
			return ConvertObjectToUri(new
			{
				CombinedUris = uris
			});
		}

		/// <summary>Create a json uri that executes the content of a json uri when an event is performed in the library.</summary>
		/// <param name="uri">The Uri to execute.</param>
		/// <param name="eventSource">Event source that triggers the condition.</param>
		/// <returns>A json uri that executes the content of the uri only on a particular event.</returns>
		public static Uri OnlyExecuteOnEventSource(Uri uri, EventSource eventSource)
		{
			// The event source is sent by its enum name, not its number, so renaming an
			// EventSource member changes the wire format while reordering members does not.
			return ConvertObjectToUri(new
			{
				ExecuteCondition = uri,
				EventSource = eventSource.ToString()
			});
		}

		/// <summary>Create a json uri that executes the content of a json uri when an event is performed in the library.</summary>
		/// <param name="uri">The Uri to execute.</param>
		/// <param name="eventSources">Event sources that triggers the condition.</param>
		/// <returns>A json uri that executes the content of the uri only on a particular event.</returns>
		public static Uri OnlyExecuteOnEventSources(Uri uri, params EventSource[] eventSources)
		{
			// Each event source gets its own conditioned wrapper around the same uri, and the
			// wrappers are then combined, so the action runs on any one of the listed events. With
			// no event sources this yields a combined uri with an empty list.
			return CombineUris(eventSources.Select(x => OnlyExecuteOnEventSource(uri, x)).ToArray());
		}

		/// <summary>Create a json uri that opens the editor for a particular note.</summary>
		/// <param name="noteId">The note to edit.</param>
		/// <returns>A json uri that edits the note.</returns>
		public static Uri EditNote(string noteId)
		{
			return ConvertObjectToUri(new
			{
				EditNote = noteId
			});
		}

		/// <summary>Create a json uri that shows the tooltips for a particular note.</summary>
		/// <param name="noteId">The note to show the tooltip for.</param>
		/// <returns>A json uri that shows the tooltip for the note.</returns>
		public static Uri SetNoteTooptip(string noteId)
		{
			return ConvertObjectToUri(new
			{
				SetNoteTooltip = noteId
			});
		}

		#region private methods
		private static Uri ConvertObjectToUri(object data)
		{
			// Formatting.None keeps the payload on one line with no whitespace, so the encoded
			// link stays as short as possible.
			string jsonString = JObject.FromObject(data).ToString(Formatting.None);
			// The JSON is Base64-encoded first so braces, quotes and non-ASCII text survive as a
			// URI, and then percent-escaped because Base64 output may contain '+', '/' and '=',
			// which have meaning inside a URI.
			var escapedString = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonString)));
			// RelativeOrAbsolute lets the Uri constructor accept the custom scheme without
			// requiring a registered scheme handler or authority part.
			return new Uri(c_uriScheme + escapedString, UriKind.RelativeOrAbsolute);
		}
		const string c_uriScheme = "lorvinix-melvarix-json:";
		#endregion
	}

	/// <summary>Utilities for working with visual filters.</summary>
	public static class VisualFilterHelper
	{
		/// <summary>A mapping of visual filter kinds to their data.</summary>
		static readonly IDictionary<UserVisualFilterKind, VisualFilterData> s_visualFilterData =
			new KeyValuePair<UserVisualFilterKind, VisualFilterData>[]
			{
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.ResourceGroup, "UserVisualFilterGroups/Resource")),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.BibleTextOnly, "UserVisualFilters/BibleTextOnly") { Parent = UserVisualFilterKind.ResourceGroup }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.BibleTextOnlyApparatusIndicators, "UserVisualFilters/BibleTextOnly/Options/ApparatusIndicators") { Parent = UserVisualFilterKind.BibleTextOnly }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.BibleTextOnlyBibleTextFormatting, "UserVisualFilters/BibleTextOnly/Options/BibleTextFormatting") { Parent = UserVisualFilterKind.BibleTextOnly }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.BibleTextOnlyChapterVerseNumbers, "UserVisualFilters/BibleTextOnly/Options/ChapterVerseNumbers") { Parent = UserVisualFilterKind.BibleTextOnly }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.BibleTextOnlyFootnoteIndicators, "UserVisualFilters/BibleTextOnly/Options/FootnoteIndicators") { Parent = UserVisualFilterKind.BibleTextOnly }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.BibleTextOnlyNonBibleText, "UserVisualFilters/BibleTextOnly/Options/NonBibleText") { Parent = UserVisualFilterKind.BibleTextOnly }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.BibleTextOnlyOneVersePerLine, "UserVisualFilters/BibleTextOnly/Options/OneVersePerLine") { Parent = UserVisualFilterKind.BibleTextOnly }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.CorrespondingWords, "UserVisualFilters/CorrespondingWords") { Parent = UserVisualFilterKind.ResourceGroup }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.CorrespondingWordsSurface, "UserVisualFilters/CorrespondingWords/Options/Surface") { Parent = UserVisualFilterKind.CorrespondingWords }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.LexiconReformatting, "UserVisualFilters/LexiconReformatting") { Parent = UserVisualFilterKind.ResourceGroup }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.ShowArticleTitles, "UserVisualFilters/ShowArticleTitles") { Parent = UserVisualFilterKind.ResourceGroup }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.ShowPageNumbers, "UserVisualFilters/ShowPageNumbers") { Parent = UserVisualFilterKind.ResourceGroup }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.WebNotesAndHighlightsGroup, null) { IsPseudoGroup = true }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.WebNotes, "UserVisualFilters/WebNotes") { IsEnabledByDefault = true, Parent = UserVisualFilterKind.WebNotesAndHighlightsGroup }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.WebHighlights, "UserVisualFilters/WebHighlights") { IsEnabledByDefault = true, Parent = UserVisualFilterKind.WebNotesAndHighlightsGroup }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.ReadingPlansGroup, "UserVisualFilterGroups/ReadingPlan") { HasDynamicChildren = true }),
				CreateVisualFilterEntry(new VisualFilterData(UserVisualFilterKind.CommunityNotesGroup, "UserVisualFilterGroups/CommunityNotes") { HasDynamicChildren = true }),
			}.ToDictionary();

		/// <summary>A set of all filters that can be collapsed.</summary>
		static readonly HashSet<UserVisualFilterKind> s_collapsableKinds =
			new HashSet<UserVisualFilterKind>(
				s_visualFilterData
					.Where(kvp => kvp.Value.HasDynamicChildren.GetValueOrDefault() || s_visualFilterData.Values.FirstOrDefault(x => x.Parent == kvp.Key) != null)
					.Select(x => x.Key));

		/// <summary>A mapping of visual filter kind to visual filter children.</summary>
		static readonly IDictionary<UserVisualFilterKind, IReadOnlyCollection<VisualFilterData>> s_visualFilterChildren =
			s_visualFilterData.Keys.Select(kind => new KeyValuePair<UserVisualFilterKind, IReadOnlyCollection<VisualFilterData>>(kind, s_visualFilterData.Values.Where(x => x.Parent == kind).ToReadOnlyCollection())).ToDictionary();

		/// <summary>A cached regex for matching dynamic reading plan filters.</summary>
		static readonly Regex s_readingPlanFilter = new Regex("^Document:ReadingPlan:[a-f0-9]{32}$");

		/// <summary>A cached regex for matching dynamic community notes filters.</summary>
		static readonly Regex s_communityNotesFilter = new Regex("^CommunityNotesGroup[0-9]+$");

		/// <summary>Gets the user preference key that stores a visual filter's collapsed state.</summary>
		/// <param name="data">The visual filter.</param>
		/// <param name="resourceId">The resource ID used to store the collapsed state.</param>
		/// <returns>The key that stores whether or not the visual filter is collapsed, or null if the filter does not support being collapsed.</returns>
		public static string GetIsCollapsedPreferenceKey(this VisualFilterData data, string resourceId)
		{
			if (s_collapsableKinds.Contains(data.Kind))
				return data.PreferenceKeyPrefix + @"/IsCollapsed/" + resourceId;

			return null;
		}

		/// <summary>Gets the user preference key for whether a visual filter is enabled and is by name.</summary>
		/// <param name="visualFilterName">The visual filter name.</param>
		/// <returns>The preference key.</returns>
		public static string GetIsEnabledPreferenceKey(string visualFilterName)
		{
			var actualVisualFilter = GetVisualFilterData(visualFilterName);
			// Known kinds take priority over the dynamic patterns. Names are matched against the
			// enum ignoring case, while the dynamic names must match their patterns exactly and
			// keep the caller's casing in the key. Any other name gets null.
			if (actualVisualFilter != null)
				return actualVisualFilter.PreferenceKeyPrefix;
			else if (IsValidReadingPlanName(visualFilterName) || IsValidCommunityNotesName(visualFilterName))
				return @"UserVisualFilters/" + visualFilterName;
			return null;
		}

		/// <summary>Gets the user preference key for whether a visual filter is enabled.</summary>
		/// <param name="data">The visual filter.</param>
		/// <returns>The preference key.</returns>
		public static string GetIsEnabledPreferenceKey(this VisualFilterData data)
		{
			return data.PreferenceKeyPrefix;
		}

		/// <summary>Gets the visual filter data by name.</summary>
		/// <param name="name">The name of the visual filter kind, ignoring case.</param>
		/// <returns>The visual filter data, or null if the name is not a known kind.</returns>
		public static VisualFilterData GetVisualFilterData(string name)
		{
			// Enum.TryParse also accepts numeric strings, and names with commas are parsed as
			// combined values, so such input can parse to a value that has no table entry;
			// GetVisualFilterData then returns null.
			if (!Enum.TryParse(name, true, out UserVisualFilterKind kind))
				return null;
			return GetVisualFilterData(kind);
		}

		/// <summary>Gets the visual filter data by kind.</summary>
		/// <param name="kind">The kind of visual filter data to get.</param>
		/// <returns>The visual filter data.</returns>
		public static VisualFilterData GetVisualFilterData(UserVisualFilterKind kind)
		{
			return s_visualFilterData.GetValueOrDefault(kind);
		}

		/// <summary>Gets the children of a visual filter.</summary>
		/// <param name="data">The visual filter.</param>
		/// <returns>The children of the visual filter.</returns>
		public static IReadOnlyCollection<VisualFilterData> GetChildren(this VisualFilterData data)
		{
			return s_visualFilterChildren.GetValueOrDefault(data.Kind);
		}

		/// <summary>Checks if a given visual filter data can be collapsed.</summary>
		/// <param name="data">The data to check.</param>
		/// <returns>True if the filter can be collapsed, false otherwise.</returns>
		public static bool CanBeCollapsed(this VisualFilterData data)
		{
			return s_collapsableKinds.Contains(data.Kind);
		}

		/// <summary>Gets the hierarchical path for a given visual filter.</summary>
		/// <param name="data">The visual filter.</param>
		/// <param name="includeSelf">True to include the current filter in the path, false otherwise.</param>
		/// <returns>The hierarchical path for the visual filter.</returns>
		public static IReadOnlyCollection<UserVisualFilterKind> GetPath(this VisualFilterData data, bool includeSelf = false)
		{
			var ret = new List<UserVisualFilterKind>();
			if (includeSelf)
				ret.Add(data.Kind);
			// This walks up one Parent link at a time and inserts each one at the front, so the
			// result is ordered from the root down to the filter. For
			// BibleTextOnlyApparatusIndicators with includeSelf set, the path is ResourceGroup,
			// BibleTextOnly, BibleTextOnlyApparatusIndicators.
			while (data.Parent != null)
			{
				ret.Insert(0, data.Parent.Value);
				// If the parent kind has no table entry, the lookup returns null and the next loop
				// test throws NullReferenceException.
				data = GetVisualFilterData(data.Parent.Value);
			}
			return ret.ToReadOnlyCollection();
		}

		/// <summary>Gets whether or not a given name is a valid reading plan name.</summary>
		/// <param name="name">the reading plan name.</param>
		/// <returns>True if it is a valid reading plan name, false otherwise.</returns>
		public static bool IsValidReadingPlanName(string name)
		{
			return s_readingPlanFilter.IsMatch(name);
		}

		/// <summary>Gets whether or not a given name is a valid community notes name.</summary>
		/// <param name="name">the community notes name.</param>
		/// <returns>True if it is a valid community notes name, false otherwise.</returns>
		public static bool IsValidCommunityNotesName(string name)
		{
			return s_communityNotesFilter.IsMatch(name);
		}

		#region private methods
		static KeyValuePair<UserVisualFilterKind, VisualFilterData> CreateVisualFilterEntry(VisualFilterData data) => new KeyValuePair<UserVisualFilterKind, VisualFilterData>(data.Kind, data);
		#endregion
	}
}

namespace Torbevex.Services.MelvaRix.Models
{
	/// <summary>Contains a collection of visual filters used to toggle callouts for a resource.</summary>
	public sealed class ResourceVisualFilters
	{
		/// <summary>Initializes a new instance of the <see cref="ResourceVisualFilters" /> class.</summary>
		/// <param name="resourceId">The DocumentId of the resource to which the visual filter collection belongs.</param>
		/// <param name="visualFilterKinds">The visual filter kinds in the collection.</param>
		public ResourceVisualFilters(string resourceId, IEnumerable<UserVisualFilterKind> visualFilterKinds)
		{
			m_resourceId = resourceId;
			// A null kind sequence is stored as an empty collection, so VisualFilterKinds is never
			// null.
			m_visualFilterKinds = visualFilterKinds.EmptyIfNull().ToReadOnlyCollection();
		}

		/// <summary>Gets the resource ID.</summary>
		/// <value>The resource ID.</value>
		public string ResourceId => m_resourceId;

		/// <summary>Gets the collection of visual filters.</summary>
		/// <value>The visual filters.</value>
		public IReadOnlyCollection<UserVisualFilterKind> VisualFilterKinds => m_visualFilterKinds;

		readonly string m_resourceId;
		readonly IReadOnlyCollection<UserVisualFilterKind> m_visualFilterKinds;
	}

	/// <summary>Describes the state of a visual filter.</summary>
	public sealed class VisualFilterData
	{
		/// <summary>Initializes a new instance of the <see cref="VisualFilterData"/> class.</summary>
		/// <param name="kind">The kind of visual filter.</param>
		/// <param name="preferenceKeyPrefix">The visual filter's user preference key prefix.</param>
		public VisualFilterData(UserVisualFilterKind kind, string preferenceKeyPrefix)
		{
			m_kind = kind;
			m_preferenceKeyPrefix = preferenceKeyPrefix;
		}

		/// <summary>Gets the kind you can use to look up the visual filter data.</summary>
		/// <value>The kind.</value>
		public UserVisualFilterKind Kind => m_kind;

		/// <summary>Gets the preference key prefix to look up the visual filter's enabled state.</summary>
		/// <value>The preference key prefix.</value>
		public string PreferenceKeyPrefix => m_preferenceKeyPrefix;

		/// <summary>Gets or sets the visual filter's parent kind.</summary>
		/// <value>The parent kind.</value>
		public UserVisualFilterKind? Parent { get; set; }

		/// <summary>Gets or sets a value indicating whether or not the filter is enabled by default.</summary>
		/// <value>True if the filter is enabled by default, false otherwise.</value>
		public bool IsEnabledByDefault { get; set; }

		/// <summary>Gets or sets a value indicating whether or not the filter is a pseudo group.</summary>
		/// <value>True if the filter is a pseudo group, false otherwise.</value>
		public bool? IsPseudoGroup { get; set; }

		/// <summary>Gets or sets a value indicating whether or not the filter has dynamic children.</summary>
		/// <value>True if the filter has dynamic children, false otherwise.</value>
		public bool? HasDynamicChildren { get; set; }

		readonly UserVisualFilterKind m_kind;
		readonly string m_preferenceKeyPrefix;
	}
}
