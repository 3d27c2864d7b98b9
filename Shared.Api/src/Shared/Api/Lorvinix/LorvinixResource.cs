/*
 * Adapts a resource file to the digital library's Resource base class. Each query goes through
 * LorvinixResourceCore, which asks a native API about the file at FilePath. CreateFromResourceId
 * finds that path through the callbacks API and checks that the file's own id matches before
 * building an instance. Saved positions and text ranges are parsed from several string formats,
 * moved forward from older resource versions through the position upgrade manifest, and then
 * turned from absolute character offsets into article and offset pairs. The version and the
 * milestone connection string are each fetched once, on first read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Torbevex.CoursesCallbacksApi.v1;
using Torbevex.XamarinApiNative.v1;
using Libronix.DigitalLibrary;
using Libronix.DigitalLibrary.RichText;
using Libronix.RichText;
using Libronix.Utility;
using Libronix.Utility.Collections;
using Libronix.Utility.Invariant;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;
using ResourceTextUnit = Libronix.DigitalLibrary.ResourceTextUnit;

namespace Shared.Api.Lorvinix
{
	/// <summary>
	/// Immutable holder for a text snippet around a position, the position's offset inside that
	/// snippet, and the article's length. GetDurablePositionContext produces it, and
	/// GetOffsetFromDurablePositionContext sends it back to the native side to find an offset
	/// again.
	/// </summary>
	public sealed class DurablePositionContextData
	{
		public DurablePositionContextData(string context, int offsetInContext, int articleLength)
		{
			ArticleLength = articleLength;
			OffsetInContext = offsetInContext;
			Context = context;
		}

		public string Context { get; }
		public int OffsetInContext { get; }
		public int ArticleLength { get; }
	}

	public class LorvinixResource : Resource, IDisposable
	{
		/// <summary>
		/// Blocks on the async path lookup. Returns null when the lookup fails or yields an empty
		/// path. It also returns null, after logging, when the native id of the file at that path
		/// differs from the requested id, so a caller never gets an instance whose ResourceId
		/// disagrees with its file.
		/// </summary>
		public static LorvinixResource CreateFromResourceId(string resourceId, XamarinApiNative xamarinApiNative, CoursesCallbacksApi callbacksApi)
		{
			var	result = callbacksApi.GetPathForResourceAsync(new GetPathForResourceRequestDto { ResourceId = resourceId }, default).GetAwaiter().GetResult();
			if (!result.IsSuccess || result.Value.ResourcePath.IsNullOrEmpty())
				return null;

			if (LorvinixResourceCore.GetResourceIdForPath(xamarinApiNative, result.Value.ResourcePath) != resourceId)
			{
				Log.Error($"Could not create resource from {result.Value.ResourcePath}.");
				return null;
			}

			return new LorvinixResource(result.Value.ResourcePath, xamarinApiNative, resourceId);
		}

		/// <summary>
		/// No native call is made here: the milestone connection string and the version come from
		/// Lazy wrappers, so each is fetched on first read and then cached for the instance.
		/// </summary>
		public LorvinixResource(string filePath, XamarinApiNative xamarinApiNative, string resourceId)
		{
			m_core = new LorvinixResourceCore(filePath, xamarinApiNative);
			FilePath = filePath;
			m_milestoneIndexConnectionString = new Lazy<string>(() => m_core.GetMilestoneIndexConnectionString());
			m_resourceId = resourceId;
			m_resourceVersion = new Lazy<string>(() => m_core.GetResourceVersion());
			m_xamarinApiNative = xamarinApiNative;
		}

		public string FilePath { get; }

		public string MilestoneIndexConnectionString { get { return m_milestoneIndexConnectionString.Value; } }

		public override string ResourceId { get { return m_resourceId; } }

		public override string Version { get { return m_resourceVersion.Value; } }

		/// <summary>
		/// Equivalence means the same ResourceId and the same Version, so two instances over
		/// different copies of one version compare equal. A null other gives false before any
		/// member of it is read.
		/// </summary>
		internal bool IsEquivalentTo(LorvinixResource other)
		{
			using (new KeepAliveScope(this))
				return ReferenceEquals(other, null) is false && ResourceId == other.ResourceId && Version == other.Version;
		}

		public override bool SupportsTextRanges => true;
		/// <summary>
		/// The native call takes an absolute start and a length, derived from the two endpoints;
		/// for example, endpoints at 100 and 250 export 150 characters starting at 100.
		/// </summary>
		internal ReadOnlyCollection<RichTextElement> ExportRichText(LorvinixResourceTextRangeEndpoint start, LorvinixResourceTextRangeEndpoint end, ResourceRichTextSettings settings, IWorkState state)
		{
			string xml = m_core.ExportRichText(start.TotalCharacterOffset, end.TotalCharacterOffset - start.TotalCharacterOffset, settings);
			return s_richTextSerializer.ReadRichTextFromXml(xml);
		}

		/// <summary>
		/// The base-class catalog and restriction queries are not available here, so any caller
		/// reaching them through the base class gets NotSupportedException.
		/// </summary>
		protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore()
		{
			throw new NotSupportedException();
		}

		protected override DrmRestrictions GetRestrictionsCore()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns null when the absolute offset cannot be mapped to an article. On success the
		/// original absolute offset is kept on the position alongside the article-relative one.
		/// </summary>
		protected override ResourcePosition CreatePositionFromIndexedOffsetCore(int nOffset)
		{
			int article, offset;
			if (!GetArticleOffsetFromAbsoluteCharacter(nOffset, out article, out offset))
				return null;
			return new LorvinixResourcePosition(this, article, offset, nOffset);
		}

		/// <summary>
		/// The length is passed through unchanged; only the start is mapped to an article and
		/// offset.
		/// </summary>
		protected override ResourceTextRange CreateTextRangeFromIndexedOffsetCore(int nOffset, int nLength)
		{
			int article, offset;
			if (!GetArticleOffsetFromAbsoluteCharacter(nOffset, out article, out offset))
				return null;
			return new LorvinixResourceTextRange(this, article, offset, nLength);
		}

		/// <summary>
		/// Versioned input can be accepted only when the resource carries a position upgrade
		/// manifest that was found and parsed.
		/// </summary>
		protected override Boolean CanCreateFromVersionedCore()
		{
			return m_core.PositionUpgradeManifest != null;
		}

		/// <summary>
		/// First moves the offset from the older version to the current one, then maps it to an
		/// article. Either step failing gives null rather than an exception.
		/// </summary>
		protected override ResourcePosition TryCreatePositionFromVersionedIndexedOffsetCore(String resourceVersion, Int32 offset)
		{
			using (new KeepAliveScope(this))
			{
				int newOffset;
				if (!m_core.UpgradeVersionedAbsoluteOffset(resourceVersion, offset, out newOffset))
					return null;

				int article, articleOffset;
				if (GetArticleOffsetFromAbsoluteCharacter(newOffset, out article, out articleOffset))
					return new LorvinixResourcePosition(this, article, articleOffset, newOffset);
				return null;
			}
		}

		protected override ResourceTextRange TryCreateTextRangeFromVersionedIndexedOffsetCore(String resourceVersion, Int32 offset, Int32 length)
		{
			using (new KeepAliveScope(this))
			{
				int newOffset;
				int newLength;
				if (!m_core.UpgradeVersionedAbsoluteOffsetLength(resourceVersion, offset, length, out newOffset, out newLength))
					return null;

				int article, articleOffset;
				if (GetArticleOffsetFromAbsoluteCharacter(newOffset, out article, out articleOffset))
					return new LorvinixResourceTextRange(this, article, articleOffset, newLength);
				return null;
			}
		}

		/// <summary>
		/// Accepts several saved forms, tried in order: "res/{id}/{version}/{offset}", a bare
		/// string with no '|' handed to the native extractor, an "end-article" string read as a
		/// text range, and finally a parameter dictionary. Any form that is not recognised ends in
		/// FormatException.
		/// </summary>
		protected override ResourcePosition LoadPositionCore(string saved)
		{
			ParametersDictionary pd;

			if (saved.StartsWithOrdinal("res/"))
			{
				var match = s_positionRegex.Match(saved);
				if (!match.Success)
					throw new FormatException("Position is in an invalid format.");

				if (match.Groups[1].Value != ResourceId)
					throw new FormatException("Saved item is from a different resource.");

				string resourceVersion = match.Groups[2].Value;
				int offset = InvariantConvert.ParseInt32(match.Groups[3].Value);

				// A version different from the current one must parse as ISO 8601, the resource
				// must have a manifest, and the upgrade must succeed. Otherwise the position is
				// rejected rather than placed at a guessed offset.
				if (resourceVersion != Version)
				{
					if (!DateTimeUtility.TryParseIso8601(resourceVersion).HasValue)
						throw new FormatException("ResourceVersion is in an invalid format.");

					if (!CanCreateFromVersioned)
						throw new FormatException($"Positions from older versions of {ResourceId} cannot be upgraded.");

					int newAbsoluteOffset;
					if (!UpgradeVersionedAbsoluteOffset(resourceVersion, offset, out newAbsoluteOffset))
						throw new FormatException($"Failed to upgrade offset {offset} from version {resourceVersion} of {ResourceId}");

					offset = newAbsoluteOffset;
				}

				int article, articleOffset;
				if (!GetArticleOffsetFromAbsoluteCharacter(offset, out article, out articleOffset))
					throw new FormatException($"Couldn't get article & offset for absolute offset {offset} in {ResourceId}");

				return new LorvinixResourcePosition(this,
					article, articleOffset, offset);
			}

			if (saved.IndexOf('|') == -1)
			{
				// Both values start at 0 because the core extractor leaves them untouched when it
				// fails.
				int article = 0, offset = 0;
				if (ExtractArticleAndOffset(saved, ref article, ref offset))
					return new LorvinixResourcePosition(this, article, offset);

				// A string shorter than 5 characters, or one not starting with 'd' and a digit, is
				// logged and replaced by the "*CONTENTS*" position. If that lookup also fails, or
				// the string did start with 'd' and a digit, control falls through to parameter
				// parsing.
				if (saved.Length < 5 || saved[0] != 'd' || '0' > saved[1] || saved[1] > '9')
				{
					Log.Warn("Failed to parse position '{0}' in resource '{1}'. Returning default article position.", saved, ResourceId);

					if (ExtractArticleAndOffset("*CONTENTS*", ref article, ref offset))
						return new LorvinixResourcePosition(this, article, offset);
				}
			}
			else if (saved.StartsWith("end-article", StringComparison.Ordinal))
			{
				// digital library has requests to upgrade bookmark to ResourceTextRange
				ResourceTextRange tr = LoadTextRangeCore(saved);
				if (tr != null)
					return tr.Position;
			}

			// This point is reached for '|' strings and for strings that no earlier branch could
			// resolve. Parsing throws FormatException when the Resource key is missing or names
			// another resource.
			pd = ParseResourceParametersIgnoringVersion(saved);
			if (pd != null)
			{
				var rp = LorvinixResourcePosition.CreatePositionFromParameters(this, pd);
				if (rp != null)
					return rp;
			}

			throw new FormatException(StringUtility.FormatInvariant("Unable to load position for resource: {0}, parameters: {1}",
				ResourceId, saved));
		}

		private bool ExtractArticleAndOffset(string position, ref int article, ref int offset) => m_core.ExtractArticleAndOffset(position, ref article, ref offset);

		/// <summary>
		/// The Version key must be present but is not compared with the current version.
		/// </summary>
		private ParametersDictionary ParseResourceParametersIgnoringVersion(string strSaved)
		{
			ParametersDictionary pd = new ParametersDictionary(strSaved);

			ValidateResourceParametersIgnoringVersion(pd);
			return pd;
		}

		/// <summary>
		/// Throws a FormatException with no message when Resource or Version is empty or absent,
		/// and a FormatException with a message when Resource names a different resource.
		/// </summary>
		private void ValidateResourceParametersIgnoringVersion(ParametersDictionary pd)
		{
			string val = pd.GetValueOrDefault("Resource");
			if (string.IsNullOrEmpty(val))
				throw new FormatException();

			if (val != ResourceId)
				throw new FormatException("Saved item is from a different resource.");

			val = pd.GetValueOrDefault("Version");
			if (string.IsNullOrEmpty(val))
				throw new FormatException();
		}

		/// <summary>
		/// Mirrors LoadPositionCore for ranges saved as "res/{id}/{version}/{start}?len={length}".
		/// The start and its length are upgraded together when the version differs from the current
		/// one.
		/// </summary>
		protected override ResourceTextRange LoadTextRangeCore(string saved)
		{
			ParametersDictionary pd;

			if (saved.StartsWithOrdinal("res/"))
			{
				var match = s_textRangeRegex.Match(saved);
				if (!match.Success)
					throw new FormatException("Position is in an invalid format.");

				if (match.Groups[1].Value != ResourceId)
					throw new FormatException("Saved item is from a different resource.");

				string resourceVersion = match.Groups[2].Value;
				int start = InvariantConvert.ParseInt32(match.Groups[3].Value);
				int length = InvariantConvert.ParseInt32(match.Groups[4].Value);

				if (resourceVersion != Version)
				{
					if (!DateTimeUtility.TryParseIso8601(resourceVersion).HasValue)
						throw new FormatException("ResourceVersion is in an invalid format.");

					if (!CanCreateFromVersioned)
						throw new FormatException($"Text ranges from older versions of {ResourceId} cannot be upgraded.");

					int newAbsoluteOffset;
					int newLength;
					if (!UpgradeVersionedAbsoluteOffsetLength(resourceVersion, start, length, out newAbsoluteOffset, out newLength))
						throw new FormatException($"Failed to upgrade offset {start} and length {length} from version {resourceVersion} of {ResourceId}");

					start = newAbsoluteOffset;
					length = newLength;
				}

				int startArticle, startArticleOffset;
				// Each endpoint is mapped on its own, so a range can span articles; for example,
				// start 500 and length 20 map absolute 500 and absolute 520.
				if (!GetArticleOffsetFromAbsoluteCharacter(start, out startArticle, out startArticleOffset)
					|| !GetArticleOffsetFromAbsoluteCharacter(start + length, out int endArticle, out int endArticleOffset))
				{
					throw new FormatException($"Couldn't get article & offset for absolute offset {start} and length {length} in {ResourceId}");
				}

				return new LorvinixResourceTextRange(this,
					new LorvinixResourceTextRangeEndpoint(start, startArticle, startArticleOffset),
					new LorvinixResourceTextRangeEndpoint(start + length, endArticle, endArticleOffset));
			}

			pd = null;
			// A string that begins with "LLS-AOL:" and has no '|' skips parameter parsing and
			// reaches the final throw. Parameters that carry a "pos" key are first converted from
			// the Ldls3 layout before validation.
			if (!saved.StartsWithOrdinal("LLS-AOL:") || saved.IndexOf('|') != -1)
			{
				pd = new ParametersDictionary(saved);
				if (pd.TryGetValue("pos", out var posValue))
				{
					pd = LorvinixResourceTextRange.ConvertFromLdls3TextRangeParameters(pd);
				}
			}

			if (pd != null)
			{
				ValidateResourceParametersIgnoringVersion(pd);

				ResourceTextRange tr = LorvinixResourceTextRange.CreateRangeFromParameters(this, pd);
				if (tr != null)
					return tr;
			}

			throw new FormatException(StringUtility.FormatInvariant("Unable to load text range for resource: {0}, parameters: {1}",
				ResourceId, saved));
		}

		public void Dispose()
		{
		}

		private readonly static Logger Log = LogManager.GetLogger("LorvinixResource");
		/// <summary>
		/// One cloned serializer is shared by all instances for reading exported rich-text XML.
		/// </summary>
		private static readonly RichTextSerializer s_richTextSerializer = DigitalLibraryRichText.Serializer.Clone();

		private readonly LorvinixResourceCore m_core;
		private readonly System.Lazy<string> m_milestoneIndexConnectionString;
		private readonly string m_resourceId;
		private readonly System.Lazy<string> m_resourceVersion;
		private readonly XamarinApiNative m_xamarinApiNative;

		/// <summary>
		/// Group 1 is the resource id, matched lazily up to the next slash. Group 2 is exactly 20
		/// characters drawn from digits, 'T', 'Z', ':' and '-'. Group 3 is the absolute offset. The
		/// version's ISO 8601 form is checked only when it differs from the current version.
		/// </summary>
		static readonly Regex s_positionRegex = new Regex(@"^res/(.*?)/([0-9TZ:-]{20})/([0-9]+)$");
		/// <summary>
		/// Same layout as the position pattern, with a "?len=" suffix captured as group 4.
		/// </summary>
		static readonly Regex s_textRangeRegex = new Regex(@"^res/(.*?)/([0-9TZ:-]{20})/([0-9]+?)\?len=([0-9]+)$");

		internal bool UpgradeVersionedAbsoluteOffset(string resourceVersion, int oldOffset,
			out int newOffset) => m_core.UpgradeVersionedAbsoluteOffset(resourceVersion, oldOffset, out newOffset);

		internal bool UpgradeVersionedAbsoluteOffsetLength(string resourceVersion, int oldOffset, int oldLength,
			out int newOffset, out int newLength) => m_core.UpgradeVersionedAbsoluteOffsetLength(resourceVersion, oldOffset, oldLength, out newOffset, out newLength);

		/// <summary>
		/// Null when the manifest data cannot supply an absolute offset for that article in that
		/// version.
		/// </summary>
		internal int? GetVersionedArticleAbsoluteOffset(string resourceVersion, string article)
		{
			if (!m_core.GetVersionedArticleAbsoluteOffset(resourceVersion, article, out int absoluteOffset))
				return null;

			return absoluteOffset;
		}

		/// <summary>
		/// Throws if the native call returns no response or no offset, because the nullable result
		/// is unwrapped with .Value. The native answer is absolute (or -1); the offset in the article
		/// is returned.
		/// </summary>
		internal int GetOffsetFromDurablePositionContext(int article, int offset, DurablePositionContextData contextData,
			int startArticle, int startOffset, int originalLength, bool returnEndOfArticleOnFailure)
		{
			int absoluteOffset = m_core.GetOffsetFromDurablePositionContext(article, offset, contextData,
				startArticle, startOffset, originalLength, returnEndOfArticleOnFailure).Value;
			// A native answer of -1 passes through unchanged. Any other answer has the article's
			// start subtracted from it; for example, absolute 1200 in an article starting at 1000
			// gives 200.
			return absoluteOffset == -1 ? -1 : absoluteOffset - GetAbsoluteCharacterOffset(article, 0);
		}

		/// <summary>
		/// Throws when the native side returns no response or no offset, because the nullable
		/// result is unwrapped with .Value.
		/// </summary>
		internal int GetAbsoluteCharacterOffset(int article, int offset)
		{
			return m_core.GetAbsoluteOffsetFromArticleAndOffset(article, offset).Value;
		}

		/// <summary>
		/// False for ids beginning with "PBB:" and for media resources; true otherwise.
		/// </summary>
		internal bool CanSupportPositionUpgrades => StringUtility.StartsWithOrdinal(ResourceId, "PBB:") == false && GetIsMediaResource() == false;

		internal int ArticleIdToArticleNumber(string articleId) => m_core.ArticleIdToArticleNumber(articleId);

		internal string ArticleNumberToArticleId(int articleNumber) => m_core.ArticleNumberToArticleId(articleNumber);

		internal void GetAbsoluteRangeFromArticle(int article, out int absoluteStart, out int absoluteLast) => m_core.GetAbsoluteRangeFromArticle(article, out absoluteStart, out absoluteLast);

		/// <summary>
		/// Sends the range's absolute start and length. The native answer is article-relative, and
		/// a missing field makes the core throw instead of returning a failure value.
		/// </summary>
		internal LorvinixResourceTextRange TryExpandToUnit(ResourceTextUnit unit, LorvinixResourceTextRange range)
		{
			var (newArticle, newStartOffset, newLength) = m_core.TryExpandToUnit(unit, range.IndexedOffset, range.IndexedLength);
			return new LorvinixResourceTextRange(this, newArticle, newStartOffset, newLength);
		}

		internal LorvinixResourceTextRange TryMoveToUnit(ResourceTextUnit unit, int unitsToMove, LorvinixResourceTextRange range)
		{
			var (article, newArticleOffset, length) = m_core.TryMoveToUnit(unit, unitsToMove, range.IndexedOffset, range.IndexedLength);

			return new LorvinixResourceTextRange(this, article, newArticleOffset, length);
		}

		internal string GetExactText(int article, int start, int end) => m_core.GetExactText(article, start, end);

		/// <summary>
		/// Every position and range factory in this class uses this mapping and treats a false
		/// result as the failure case.
		/// </summary>
		internal bool GetArticleOffsetFromAbsoluteCharacter(int absolute, out int article, out int offset)
		{
			return m_core.GetArticleOffsetFromAbsoluteCharacter(absolute, out article, out offset);
		}

		internal DurablePositionContextData GetDurablePositionContext(int article, int offset)
		{
			return m_core.GetDurablePositionContext(article, offset);
		}
	}
}
