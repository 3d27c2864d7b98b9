/*
 * Represents a position inside an article-based resource as an article number plus a character
 * offset, with equality, ordering and persistence. Saving writes a compact
 * "res/id/version/absolute offset" string when the resource supports position upgrades. Otherwise
 * it writes a legacy parameters dictionary holding the article id, the offset and durable context
 * text. Loading goes through SerializedPositionData, which reads those keys back.
 * CreatePositionFromParameters first tries to map a position saved against another version through
 * absolute offsets, then falls back to article lookup and durable context. The absolute character
 * offset is computed lazily and cached in the one mutable field.
 */
using System;
using Libronix.DigitalLibrary;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Logging;

namespace Shared.Api.Lorvinix
{
	public sealed class LorvinixResourcePosition : ResourcePosition, IEquatable<LorvinixResourcePosition>, IComparable<LorvinixResourcePosition>
	{
		/// <summary>
		/// Passes -1 as the absolute offset so that IndexedOffset computes it on first read rather
		/// than up front.
		/// </summary>
		public LorvinixResourcePosition(LorvinixResource resource, int article, int offset)
			: this(resource, article, offset, -1)
		{
		}

		public override ResourceTextRange TextRange => new LorvinixResourceTextRange(m_resource, m_article, m_offset);

		public override int? IndexedOffset
		{
			get
			{
				// -1 marks "not yet computed"; if the resource itself returns -1, nothing is
				// cached and the lookup repeats on the next read.
				if (m_absoluteCharacterOffset == -1)
				{
					m_absoluteCharacterOffset = m_resource.GetAbsoluteCharacterOffset(m_article, m_offset);
				}
				return m_absoluteCharacterOffset;
			}
		}

		/// <summary>
		/// Resources are matched with IsEquivalentTo rather than by reference, so positions from
		/// two equivalent resource instances compare equal.
		/// </summary>
		public bool Equals(LorvinixResourcePosition other)
		{
			return other != null && m_resource.IsEquivalentTo(other.m_resource)
				&& m_article == other.m_article && m_offset == other.m_offset;
		}

		public override bool Equals(ResourcePosition other)
		{
			return Equals(other as LorvinixResourcePosition);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LorvinixResourcePosition);
		}

		public override int GetHashCode() => HashCodeUtility.CombineHashCodes(m_resource.GetHashCode(), m_article, m_offset);

		/// <summary>
		/// A null position sorts before any position, and positions from non-equivalent resources
		/// throw instead of ordering. Article decides first and offset breaks ties, so (2, 50)
		/// sorts before (3, 0).
		/// </summary>
		public int CompareTo(LorvinixResourcePosition other)
		{
			if (other == null)
				return 1;
			if (!m_resource.IsEquivalentTo(other.m_resource))
				throw new ArgumentException("Underlying Resources for Positions are different.");

			if (m_article == other.m_article)
				return m_offset.CompareTo(other.m_offset);
			else
				return m_article.CompareTo(other.m_article);
		}

		public override int CompareTo(ResourcePosition other)
		{
			return ComparableImpl.CompareToObject(this, other);
		}

		/// <summary>
		/// For example, resource id R, version V and absolute offset 1200 give "res/R/V/1200".
		/// Resources that cannot upgrade positions get the full legacy dictionary, resource info
		/// included.
		/// </summary>
		public override string SaveToString()
		{
			if (!m_resource.CanSupportPositionUpgrades)
			{
				return SaveToLegacyString(LorvinixResourceSaveToStringOptions.None);
			}
			return FormattableString.Invariant($"res/{Resource.ResourceId}/{Resource.Version}/{IndexedOffset.Value}");
		}

		public int GetArticle()
		{
			return m_article;
		}

		public int GetOffset()
		{
			return m_offset;
		}

		/// <summary>
		/// Returns null when the article id or offset cannot be read, or when no usable offset can
		/// be derived for this resource's version.
		/// </summary>
		internal static LorvinixResourcePosition CreatePositionFromParameters(LorvinixResource resource, ParametersDictionary parameters)
		{
			var entry = LorvinixResourcePosition.SerializedPositionData.ReadFromParameters(parameters);

			string articleId;
			int offset;
			if (!entry.ReadArticle(out articleId) || !entry.ReadOffset(out offset))
				return null;

			// Handle updating versioned positions.
			string ver;
			entry.ReadVersion(out ver);
			// If the position wasn't saved with our version of the resource, attempt to convert it to our version.
			if (ver != null && ver != resource.Version && ver != "LEGACY")
			{
				int offsetOffset;
				entry.ReadOffsetOffset(out offsetOffset);

				// [ article absolute char offset in the version the pos was saved in ... offset ... offsetOffset .. ]
				//                                                  ^ this is our offset ^
				int? savedVersionAbsOffset = resource.GetVersionedArticleAbsoluteOffset(ver, articleId);
				// Lifted nullable addition: if the article is unknown in the saved version, the
				// sum stays null and the upgrade is skipped. Example: article starts at 1000,
				// offset 40, offsetOffset 5 gives 1045 in the saved version.
				int? savedVersionAbsCharOffset = savedVersionAbsOffset + offset;
				// If there was context before our offset, it extends back from the offset by offsetOffset.
				int? savedVersionContextAbsCharOffset = savedVersionAbsCharOffset + Math.Max(0, offsetOffset);

				if (savedVersionContextAbsCharOffset != null)
				{
					int upgradedAbsCharOffset;
					int upgradedArticle, upgradedOffset;
					if (resource.UpgradeVersionedAbsoluteOffset(ver, savedVersionContextAbsCharOffset.Value, out upgradedAbsCharOffset) &&
						resource.GetArticleOffsetFromAbsoluteCharacter(upgradedAbsCharOffset, out upgradedArticle, out upgradedOffset))
					{
						// Hands over the already known absolute offset so IndexedOffset does not
						// recompute it.
						return new LorvinixResourcePosition(resource, upgradedArticle, upgradedOffset, upgradedAbsCharOffset);
					}
				}
			}

			// -1 means the article id does not exist in this resource, which leads to a null
			// result.
			int article = resource.ArticleIdToArticleNumber(articleId);
			int updatedOffset = -1;
			if (article != -1)
			{
				updatedOffset = offset;

				int startArticleId = -1;
				int startOffset = -1;
				int offsetOffset = -1;

				int readOffsetOffset;
				if (entry.ReadOffsetOffset(out readOffsetOffset))
				{
					// Only a positive offsetOffset moves the offset, so offset 40 with
					// offsetOffset 5 becomes 45; otherwise offsetOffset stays -1.
					if (readOffsetOffset > 0)
					{
						updatedOffset += readOffsetOffset;
						offsetOffset = readOffsetOffset;
					}

					// The start pair is kept only if both values read, so a half-read pair cannot
					// reach the context lookup.
					bool readStart = entry.ReadStartArticle(out startArticleId) && entry.ReadStartOffset(out startOffset);
					if (!readStart)
					{
						startArticleId = -1;
						startOffset = -1;
					}
				}

				string persistSaveFailure;
				// Context matching applies only to a non-legacy version mismatch whose save did
				// not record a failure and whose offset is positive; a persisted failure keeps the
				// stored offset unchanged.
				if (ver != resource.Version && ver != "LEGACY" && !entry.ReadPersistSaveFailure(out persistSaveFailure) && updatedOffset > 0)
				{
					DurablePositionContextData durableContext;
					if (entry.ReadDurablePositionContext(out durableContext))
					{
						int existingOffsetOffset;
						// Tells the resource whether offsetOffset was present in the data, even
						// when it was not positive and offsetOffset stayed -1.
						bool hasOffsetOffset = entry.ReadOffsetOffset(out existingOffsetOffset);
						updatedOffset = resource.GetOffsetFromDurablePositionContext(article, offset, durableContext, startArticleId, startOffset, offsetOffset, hasOffsetOffset);
					}
					else
					{
						// Version doesn't match and the durable position context isn't present on
						// the position. All we have is the old offset and a version that doesn't match. Ignore it.
						updatedOffset = -1;
					}
				}
			}

			// -1 covers both an unknown article and a version mismatch with no stored context.
			if (updatedOffset == -1)
				return null;

			return new LorvinixResourcePosition(resource, article, updatedOffset);
		}

		/// <summary>
		/// Stores the article id rather than the number so the article can be found in other
		/// versions. If no context can be produced, the PersistSaveFailure flag makes the loader
		/// keep the raw offset instead of attempting context matching.
		/// </summary>
		internal string SaveToLegacyString(LorvinixResourceSaveToStringOptions options)
		{
			var builder = new ParametersDictionaryBuilder
			{
				{ c_articleKey, m_resource.ArticleNumberToArticleId(GetArticle()) },
				{ c_offsetKey, InvariantConvert.ToInvariantString(m_offset) },
			};

			DurablePositionContextData durableContext = m_resource.GetDurablePositionContext(m_article, m_offset);
			if (durableContext != null)
			{
				builder.Add(c_articleLengthKey, InvariantConvert.ToInvariantString(durableContext.ArticleLength));
				builder.Add(c_offsetInContextKey, InvariantConvert.ToInvariantString(durableContext.OffsetInContext));
				builder.Add(c_contextKey, durableContext.Context);
			}
			else
			{
				Log.Warn("Failed to load article {0} (with offset {1}) in resource {2}", m_article, m_offset, m_resource.ResourceId);
				builder.Add(c_persistSaveFailureKey, "true");
			}

			// With OmitResourceInfo the Resource and Version keys are left out, so a loader of
			// this string reads no version.
			if (!options.HasFlag(LorvinixResourceSaveToStringOptions.OmitResourceInfo))
			{
				builder.Add(c_resourceIdKey, m_resource.ResourceId);
				builder.Add(c_resourceVersionKey, m_resource.Version);
			}

			return builder.ToParametersDictionary().ToString();
		}

		private readonly LorvinixResource m_resource;
		private readonly int m_article;
		private readonly int m_offset;
		/// <summary>
		/// The only mutable field; it is filled lazily by IndexedOffset or supplied by the internal
		/// constructor.
		/// </summary>
		private int m_absoluteCharacterOffset;

		private static readonly Logger Log = LogManager.GetLogger(nameof(LorvinixResourcePosition));

		internal LorvinixResourcePosition(LorvinixResource resource, int article, int offset, int absoluteCharacterOffset)
			: base(resource)
		{
			m_resource = resource;
			m_article = article;
			m_offset = offset;
			m_absoluteCharacterOffset = absoluteCharacterOffset;
		}

		/// <summary>
		/// Read-only view over a saved parameters dictionary. Each Read method reports through its
		/// bool whether the key was found. The OffsetOffset and start keys are read here but not
		/// written by SaveToLegacyString.
		/// </summary>
		public sealed class SerializedPositionData
		{
			internal static SerializedPositionData ReadFromParameters(ParametersDictionary parameters)
			{
				return new SerializedPositionData(parameters);
			}

			public bool ReadVersion(out string version)
			{
				return m_data.TryGetValue(c_resourceVersionKey, out version);
			}

			public bool ReadArticle(out string article)
			{
				return m_data.TryGetValue(c_articleKey, out article);
			}

			public bool ReadOffset(out int offset)
			{
				return m_data.TryGetValueWithConversion(c_offsetKey, out offset, value => InvariantConvert.ParseInt32(value));
			}

			public bool ReadOffsetOffset(out int offsetOffset)
			{
				return m_data.TryGetValueWithConversion(c_offsetOffsetKey, out offsetOffset, value => InvariantConvert.ParseInt32(value));
			}

			public bool ReadStartArticle(out int startArticle)
			{
				return m_data.TryGetValueWithConversion(c_startArticleKey, out startArticle, value => InvariantConvert.ParseInt32(value));
			}

			public bool ReadStartOffset(out int startOffset)
			{
				return m_data.TryGetValueWithConversion(c_startOffsetKey, out startOffset, value => InvariantConvert.ParseInt32(value));
			}

			public bool ReadPersistSaveFailure(out string persistSaveFailure)
			{
				return m_data.TryGetValue(c_persistSaveFailureKey, out persistSaveFailure);
			}

			/// <summary>
			/// All three context keys must be present; if any is missing, the result is null and
			/// false, and the loader treats the position as having no context.
			/// </summary>
			public bool ReadDurablePositionContext(out DurablePositionContextData durableContext)
			{
				string context;
				int offsetInContext, articleLength;
				if (!m_data.TryGetValue(c_contextKey, out context) ||
					!m_data.TryGetValueWithConversion(c_offsetInContextKey, out offsetInContext, value => InvariantConvert.ParseInt32(value)) ||
					!m_data.TryGetValueWithConversion(c_articleLengthKey, out articleLength, value => InvariantConvert.ParseInt32(value)))
				{
					durableContext = null;
					return false;
				}

				durableContext = new DurablePositionContextData(context, offsetInContext, articleLength);
				return true;
			}

			private SerializedPositionData(ParametersDictionary data)
			{
				m_data = data;
			}

			private readonly ParametersDictionary m_data;

			private const string c_offsetOffsetKey = "OffsetOffset";
			private const string c_startArticleKey = "Start_Article";
			private const string c_startOffsetKey = "Start_Offset";
		}

		private const string c_resourceIdKey = "Resource";
		private const string c_resourceVersionKey = "Version";
		private const string c_articleKey = "Article";
		private const string c_offsetKey = "Offset";
		private const string c_articleLengthKey = "ArticleLength";
		private const string c_offsetInContextKey = "OffsetInContext";
		private const string c_contextKey = "Context";
		private const string c_persistSaveFailureKey = "PersistSaveFailure";
	}
}
