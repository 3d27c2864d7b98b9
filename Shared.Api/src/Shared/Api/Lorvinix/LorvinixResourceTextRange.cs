/*
 * Represents a span of resource text as two endpoints, each holding an absolute character offset
 * across the whole resource plus an article number and an offset inside that article. Constructors
 * resolve absolute offsets through the resource, while equality, hashing, ordering and the
 * intersect, union and minus operations compare only those absolute offsets. SaveToString writes
 * either a compact "res/" path or a legacy parameters dictionary built by
 * AddPersistableProperties. CreateRangeFromParameters reads that dictionary back, first trying to
 * carry offsets saved under another resource version onto the current one, then falling back to
 * plain position parsing. ConvertFromLdls3TextRangeParameters reshapes parameters keyed by "pos",
 * "id" and "version" into the StartPosition and EndPosition form that CreateRangeFromParameters
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Libronix.DigitalLibrary;
using Libronix.RichText;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;

namespace Shared.Api.Lorvinix
{
	/// <summary>
	/// Immutable: the three fields are readonly and set only in constructors, so every operation
	/// that changes a range returns a new instance.
	/// </summary>
	public sealed class LorvinixResourceTextRange : ResourceTextRange, IEquatable<LorvinixResourceTextRange>, IComparable<LorvinixResourceTextRange>
	{
		/// <summary>
		/// Endpoints are stored as given, with no check that start precedes end; IntersectCore and
		/// UnionCore order them with Min and Max before calling this.
		/// </summary>
		public LorvinixResourceTextRange(LorvinixResource resource, LorvinixResourceTextRangeEndpoint start, LorvinixResourceTextRangeEndpoint end)
			: base(resource)
		{
			m_resource = resource;
			m_start = new LorvinixResourceTextRangeEndpoint(start);
			m_end = new LorvinixResourceTextRangeEndpoint(end);
		}

		/// <summary>
		/// Covers the whole article: if the article spans library offsets 500 to 620, start is
		/// (500, article, 0) and end is (620, article, 120).
		/// </summary>
		public LorvinixResourceTextRange(LorvinixResource resource, int article)
			: base(resource)
		{
			m_resource = resource;
			int startOffsetInLibrary, endOffsetInLibrary;
			resource.GetAbsoluteRangeFromArticle(article, out startOffsetInLibrary, out endOffsetInLibrary);

			m_start = new LorvinixResourceTextRangeEndpoint(startOffsetInLibrary, article, 0);
			m_end = new LorvinixResourceTextRangeEndpoint(endOffsetInLibrary, article, endOffsetInLibrary - startOffsetInLibrary);
		}

		/// <summary>
		/// Builds an empty range, with start and end both at the one resolved position.
		/// </summary>
		public LorvinixResourceTextRange(LorvinixResource resource, int article, int offset)
			: base(resource)
		{
			m_resource = resource;
			int offsetInLibrary = m_resource.GetAbsoluteCharacterOffset(article, offset);

			m_start = new LorvinixResourceTextRangeEndpoint(offsetInLibrary, article, offset);
			m_end = new LorvinixResourceTextRangeEndpoint(offsetInLibrary, article, offset);
		}

		public LorvinixResourceTextRange(LorvinixResource resource, int article, int offset, int length)
			: base(resource)
		{
			m_resource = resource;
			int offsetInLibrary = m_resource.GetAbsoluteCharacterOffset(article, offset);

			m_start = new LorvinixResourceTextRangeEndpoint(offsetInLibrary, article, offset);
			// The end is assumed to stay in the same article: if offset 10 resolves to 1010 and
			// length is 5, the endpoints are 1010..1015 in the library and 10..15 in the article.
			m_end = new LorvinixResourceTextRangeEndpoint(offsetInLibrary + length, article, offset + length);
		}

		public LorvinixResourceTextRange(LorvinixResource resource, int article, int offset, int articleEnd, int offsetEnd)
			: base(resource)
		{
			m_resource = resource;
			// Each endpoint is resolved on its own, so this form can span more than one article.
			m_start = new LorvinixResourceTextRangeEndpoint(m_resource.GetAbsoluteCharacterOffset(article, offset), article, offset);
			m_end = new LorvinixResourceTextRangeEndpoint(m_resource.GetAbsoluteCharacterOffset(articleEnd, offsetEnd), articleEnd, offsetEnd);
		}

		/// <see cref="ResourceTextRange.Position"/>
		public override ResourcePosition Position
		{
			get { return new LorvinixResourcePosition(m_resource, m_start.Article, m_start.Offset, m_start.TotalCharacterOffset); }
		}

		/// <see cref="ResourceTextRange.IsEmpty"/>
		public override bool IsEmpty
		{
			// Only the absolute offsets are compared, so endpoints with equal totals count as
			// empty whatever their article numbers.
			get { return m_start.CompareTo(m_end) == 0; }
		}

		/// <see cref="ResourceTextRange.Start"/>
		public override ResourceTextRange Start
		{
			// Returns a zero-length range at the start endpoint; End does the same at the end
			// endpoint.
			get { return new LorvinixResourceTextRange(m_resource, m_start, m_start); }
		}

		/// <see cref="ResourceTextRange.End"/>
		public override ResourceTextRange End
		{
			get { return new LorvinixResourceTextRange(m_resource, m_end, m_end); }
		}

		/// <see cref="ResourceTextRange.IndexedOffset"/>
		public override int IndexedOffset
		{
			get { return m_start.TotalCharacterOffset; }
		}

		/// <see cref="ResourceTextRange.IndexedLength"/>
		public override int IndexedLength
		{
			// Difference of the absolute offsets, so a range crossing articles counts every
			// character between them in the resource.
			get { return m_end.TotalCharacterOffset - m_start.TotalCharacterOffset; }
		}

		/// <summary>
		/// Ranges are equal when their resources are equivalent and both absolute offsets match;
		/// Article and Offset take no part.
		/// </summary>
		public bool Equals(LorvinixResourceTextRange other)
		{
			if (other == null)
				return false;

			return m_resource.IsEquivalentTo(other.m_resource)
				   && m_start.TotalCharacterOffset == other.m_start.TotalCharacterOffset
				   && m_end.TotalCharacterOffset == other.m_end.TotalCharacterOffset;
		}

		/// <see cref="ResourceTextRange.Equals(ResourceTextRange)"/>
		public override bool Equals(ResourceTextRange other)
		{
			return Equals(other as LorvinixResourceTextRange);
		}

		/// <see cref="ResourceTextRange.Equals(object)"/>
		public override bool Equals(object obj)
		{
			return Equals(obj as LorvinixResourceTextRange);
		}

		/// <see cref="ResourceTextRange.GetHashCode()"/>
		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_resource.GetHashCode(), m_start.TotalCharacterOffset, m_end.TotalCharacterOffset);
		}

		/// <summary>
		/// Null sorts before any range, ranges over non-equivalent resources throw, and otherwise
		/// the start decides, then the end: 10..20 sorts before 10..30, which sorts before 12..15.
		/// </summary>
		public int CompareTo(LorvinixResourceTextRange other)
		{
			if (other == null)
				return 1;
			if (!m_resource.IsEquivalentTo(other.m_resource))
				throw new ArgumentException("Underlying Resources for the text ranges are different");

			int result = m_start.CompareTo(other.m_start);

			if (result == 0)
				result = m_end.CompareTo(other.m_end);

			return result;
		}

		/// <see cref="ResourceTextRange.CompareTo(ResourceTextRange)"/>
		public override int CompareTo(ResourceTextRange other)
		{
			return this.CompareToObject(other);
		}

		public string GetExactText()
		{
			// The resource call takes one article and two offsets inside it, so a range whose
			// endpoints lie in different articles is rejected.
			if (m_start.Article != m_end.Article)
			{
				throw new InvalidOperationException("GetExactText is not supported for text ranges that cross article boundaries.");
			}

			return ((LorvinixResource)Resource).GetExactText(m_start.Article, m_start.Offset, m_end.Offset);
		}

		/// <see cref="ResourceTextRange.SaveToString"/>
		public override string SaveToString()
		{
			// The compact form is used only when the resource supports position upgrades: absolute
			// offset 1000 and length 25 give res/{id}/{version}/1000?len=25.
			if (!(m_resource.CanSupportPositionUpgrades))
			{
				return SaveToLegacyString(LorvinixResourceSaveToStringOptions.None);
			}
			else
			{
				return FormattableString.Invariant($"res/{Resource.ResourceId}/{Resource.Version}/{IndexedOffset}?len={IndexedLength}");
			}
		}

		internal string SaveToLegacyString(LorvinixResourceSaveToStringOptions options)
		{
			// Position entries are built first; unless OmitResourceInfo is set, they are laid over
			// a dictionary that already holds Resource and Version.
			var dictWithoutResourceInfo = new ParametersDictionaryBuilder();
			AddPersistableProperties(dictWithoutResourceInfo, options);

			var resultDict = (options.HasFlag(LorvinixResourceSaveToStringOptions.OmitResourceInfo)) ? dictWithoutResourceInfo.ToParametersDictionary()
				: new ParametersDictionary("Resource", m_resource.ResourceId, "Version", m_resource.Version).Replace(dictWithoutResourceInfo);

			return resultDict.ToString();
		}

		public LorvinixResourceTextRangeEndpoint GetStart()
		{
			return m_start;
		}

		public LorvinixResourceTextRangeEndpoint GetEnd()
		{
			return m_end;
		}

		protected override ResourceTextRange ExpandCore(ResourceTextUnit unit)
		{
			// Expansion and movement by text unit are left entirely to the resource, which
			// receives this range.
			return m_resource.TryExpandToUnit(unit, this);
		}

		protected override ResourceTextRange MoveCore(ResourceTextUnit unit, int nUnitsToMove)
		{
			return m_resource.TryMoveToUnit(unit, nUnitsToMove, this);
		}

		/// <summary>
		/// Text search inside a range is not provided by this type; both search overrides throw
		/// NotSupportedException.
		/// </summary>
		protected override ResourceTextRange FindNearbyCore(string strFindText, TextDirection direction,
			IWorkState state)
		{
			throw new NotSupportedException();
		}

		protected override ReadOnlyCollection<ResourceTextRange> MultiFindTextCore(IEnumerable<string> seqText,
			string strFieldFilter)
		{
			throw new NotSupportedException();
		}

		protected override bool IntersectsCore(ResourceTextRange tr)
		{
			var otherRange = (LorvinixResourceTextRange)tr;

			var pStart = m_start;
			var pEnd = m_end;
			var pStartB = otherRange.m_start;
			var pEndB = otherRange.m_end;

			// Traced: 10..20 and 15..30 meet through the second clause, 10 <= 15 and 15 < 20.
			// Ranges that only touch, 10..20 and 20..30, fail both clauses, but an empty range at
			// 20 does meet 10..20 because 20 <= 20.
			return ((pStartB.CompareTo(pStart) <= 0) && ((pStart.CompareTo(pEndB) < 0) || (pEnd.CompareTo(pEndB) <= 0))) ||
				   ((pStart.CompareTo(pStartB) <= 0) && ((pStartB.CompareTo(pEnd) < 0) || (pEndB.CompareTo(pEnd) <= 0)));
		}

		protected override ResourceTextRange IntersectCore(ResourceTextRange tr)
		{
			var otherRange = (LorvinixResourceTextRange)tr;

			var pStart = m_start;
			var pEnd = m_end;
			var pStartB = otherRange.m_start;
			var pEndB = otherRange.m_end;

			// Check for no overlap
			if (!((pStartB.CompareTo(pStart) <= 0) && ((pStart.CompareTo(pEndB) < 0) || (pEnd.CompareTo(pEndB) <= 0))) &&
				!((pStart.CompareTo(pStartB) <= 0) && ((pStartB.CompareTo(pEnd) < 0) || (pEndB.CompareTo(pEnd) <= 0))))
			{
				return null;
			}

			// The overlap runs from the later start to the earlier end: 10..20 and 15..30 give
			// 15..20.
			var pMax = ComparisonUtility.Max(pStart, pStartB);
			var pMin = ComparisonUtility.Min(pEnd, pEndB);

			return new LorvinixResourceTextRange(m_resource, pMax, pMin);
		}

		protected override ResourceTextRange UnionCore(ResourceTextRange tr)
		{
			var otherRange = (LorvinixResourceTextRange)tr;

			// The result always spans from the earlier start to the later end, so disjoint ranges
			// 10..12 and 20..25 give 10..25, gap included.
			var start = ComparisonUtility.Min(m_start, otherRange.m_start);
			var end = ComparisonUtility.Max(m_end, otherRange.m_end);

			return new LorvinixResourceTextRange(m_resource, start, end);
		}

		protected override ReadOnlyCollection<ResourceTextRange> MinusCore(ResourceTextRange tr)
		{
			var otherRange = (LorvinixResourceTextRange)tr;

			var pStart = m_start;
			var pEnd = m_end;
			var pStartB = otherRange.m_start;
			var pEndB = otherRange.m_end;

			var listRanges = new List<ResourceTextRange>();
			// Ranges that overlap or touch are split around the other one: 10..30 minus 15..20
			// gives 10..15 and 20..30, while 10..30 minus 0..40 gives an empty list.
			if ((pStart.CompareTo(pEndB) <= 0) && (pStartB.CompareTo(pEnd) <= 0))
			{
				if (pStart.CompareTo(pStartB) < 0)
					listRanges.Add(new LorvinixResourceTextRange(m_resource, pStart, pStartB));

				if (pEndB.CompareTo(pEnd) < 0)
					listRanges.Add(new LorvinixResourceTextRange(m_resource, pEndB, pEnd));
			}
			else
			{
				// Ranges that neither overlap nor touch leave this range as the only result.
				listRanges.Add(this);
			}
			return listRanges.AsReadOnly();
		}

		/// <see cref="ResourceTextRange.GetRichTextContentCore"/>
		protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state)
		{
			// The resource exports the rich text between the two endpoints.
			return m_resource.ExportRichText(m_start, m_end, settings, state);
		}

		// Constructor that takes pre-computed absolute offsets instead of calculating them
		internal LorvinixResourceTextRange(LorvinixResource resource, int absoluteOffset, int article, int offset,
			int absoluteOffsetEnd, int articleEnd, int offsetEnd)
			: base(resource)
		{
			m_resource = resource;
			m_start = new LorvinixResourceTextRangeEndpoint(absoluteOffset, article, offset);
			m_end = new LorvinixResourceTextRangeEndpoint(absoluteOffsetEnd, articleEnd, offsetEnd);
		}

		internal void AddPersistableProperties(ParametersDictionaryBuilder builder, LorvinixResourceSaveToStringOptions options)
		{
			// StartPosition is always written, and EndPosition only for a non-empty range.
			// CreateRangeFromParameters treats a missing EndPosition as a start-only range.
			// Resource info is left out of each position because the outer dictionary carries it.
			builder["StartPosition"] = ((LorvinixResourcePosition)Start.Position).SaveToLegacyString(options | LorvinixResourceSaveToStringOptions.OmitResourceInfo);
			if (!IsEmpty)
			{
				builder["EndPosition"] = ((LorvinixResourcePosition)End.Position).SaveToLegacyString(options | LorvinixResourceSaveToStringOptions.OmitResourceInfo);
			}
		}

		internal static ResourceTextRange CreateRangeFromParameters(LorvinixResource resource,
			ParametersDictionary parameters)
		{
			// Each position was saved as a nested dictionary string and is parsed back into its
			// own dictionary.
			ParametersDictionary startPositionParams = parameters.TryGetValue("StartPosition", out var positionString)
				? new ParametersDictionary(positionString)
				: null;

			ParametersDictionary endPositionParams = parameters.TryGetValue("EndPosition", out positionString)
				? new ParametersDictionary(positionString)
				: null;

			string persistedVersion = parameters.GetValueOrDefault("Version");
			// The upgrade path runs only when a saved version is present, differs from the current
			// one, is not "LEGACY", and a start position exists. If any step inside fails, control
			// falls through to ordinary parsing below.
			if (persistedVersion != null && persistedVersion != resource.Version && persistedVersion != "LEGACY" && startPositionParams != null)
			{
				// Try loading with an "upgrade" offset

				var startPositionData = LorvinixResourcePosition.SerializedPositionData.ReadFromParameters(startPositionParams);
				if (startPositionData.ReadArticle(out var startArticle) && startPositionData.ReadOffset(out var startOffset))
				{
					startPositionData.ReadOffsetOffset(out var startOffsetOffset);

					// Finds where the saved article began in the saved version's layout; null
					// means that version or article is unknown, and upgrading is abandoned.
					var absoluteArticleOffset = resource.GetVersionedArticleAbsoluteOffset(persistedVersion, startArticle);
					if (absoluteArticleOffset != null)
					{
						// A negative OffsetOffset is clamped to zero: an article starting at 5000
						// with offset 12 and OffsetOffset -1 gives 5012.
						var absoluteStart = absoluteArticleOffset.Value + startOffset + Math.Max(0, startOffsetOffset);

						if (endPositionParams != null)
						{
							var endPositionData = LorvinixResourcePosition.SerializedPositionData.ReadFromParameters(endPositionParams);
							if (endPositionData.ReadArticle(out var endArticle) && endPositionData.ReadOffset(out var endOffset))
							{
								endPositionData.ReadOffsetOffset(out var endOffsetOffset);

								// Reuse the start article's offset when both endpoints are in the same article
								var endAbsoluteArticleOffset = (endArticle == startArticle) ? absoluteArticleOffset : resource.GetVersionedArticleAbsoluteOffset(persistedVersion, endArticle);
								if (endAbsoluteArticleOffset != null)
								{
									var absoluteEnd = endAbsoluteArticleOffset.Value + endOffset + Math.Max(0, endOffsetOffset);

									// Only a start that does not come after the end is carried
									// forward to the current version.
									if (absoluteStart <= absoluteEnd)
									{
										// The saved span is mapped to a new start and length, and
										// the new start must resolve to an article and offset in
										// the current layout.
										if (resource.UpgradeVersionedAbsoluteOffsetLength(persistedVersion, absoluteStart, absoluteEnd - absoluteStart, out var newStart, out var newLength)
											&& resource.GetArticleOffsetFromAbsoluteCharacter(newStart, out var actualArticle, out var actualOffset))
										{
											var range = new LorvinixResourcePosition(resource, actualArticle, actualOffset, newStart).TextRange;
											// A span whose new length is zero comes back as the
											// start position's range alone.
											if (newLength == 0)
											{
												return range;
											}

											var endPoint = newStart + newLength;

											// Upgrading endpoint
											if (resource.GetArticleOffsetFromAbsoluteCharacter(endPoint, out var newArticle,
												out var newOffset))
											{
												// The union of the two position ranges gives a range
												// from the new start to the new end.
												return range.Union(new LorvinixResourcePosition(resource, newArticle, newOffset, endPoint).TextRange);
											}
										}
									}
								}
							}
						}
						else
						{
							// The range is for the entire article
							if (resource.UpgradeVersionedAbsoluteOffset(persistedVersion, absoluteStart, out var newStart) &&
								resource.GetArticleOffsetFromAbsoluteCharacter(newStart, out var actualArticle, out var actualOffset))
							{
								return new LorvinixResourcePosition(resource, actualArticle, actualOffset, newStart).TextRange;
							}
						}
					}
				}
			}

			// Reached when no upgrade was tried or any upgrade step failed; positions are parsed
			// in the current layout, with the saved Version placed in their parameters.
			if (startPositionParams != null)
			{
				startPositionParams = startPositionParams.Replace("Version", persistedVersion);

				var startPosition = LorvinixResourcePosition.CreatePositionFromParameters(resource, startPositionParams);
				if (startPosition != null)
				{
					if (endPositionParams != null)
					{
						// The end position's parameters also receive the resolved start article
						// and offset as Start_Article and Start_Offset, for
						// CreatePositionFromParameters to use.
						endPositionParams = endPositionParams.Replace("Version", persistedVersion, 
							"Start_Article", startPosition.GetArticle().ToInvariantString(), "Start_Offset",
							startPosition.GetOffset().ToInvariantString());
						var endPosition = LorvinixResourcePosition.CreatePositionFromParameters(resource, endPositionParams);
						if (endPosition != null)
						{
							// if the end point is before the start point, something is wrong
							if (startPosition.CompareTo(endPosition) > 0)
							{
								// A reversed range saved under the current version gives null; one
								// saved under another version logs a warning and keeps only the
								// start.
								if (resource.Version == persistedVersion)
								{
									return null;
								}
								else
								{
									Log.Warn("Text range end position precedes start position, falling back to start position.");
									return startPosition.TextRange;
								}
							}
							else
							{
								return startPosition.TextRange.Union(endPosition.TextRange);
							}
						}
					}
					else
					{
						// The range is for the entire article
						return startPosition.TextRange;
					}
				}
			}

			// Null results when no start position was saved or it could not be parsed.
			return null;
		}

		internal static ParametersDictionary ConvertFromLdls3TextRangeParameters(ParametersDictionary parameters)
		{
			var builder = new ParametersDictionaryBuilder();
			// Nothing is added to the output unless "pos" is present; "id" and "version" become
			// Resource and Version.
			if (parameters.TryGetValue("pos", out var pos))
			{
				parameters.TryGetValue("id", out var resourceId);
				builder["Resource"] = resourceId;

				parameters.TryGetValue("version", out var version);
				builder["Version"] = version;

				// Traced on the pattern: "LLS-AOL:219644.4.4" gives article number 219644, offset
				// 4, length 4 and an empty article name, because the angle-bracket part is absent.
				if (GetLdls3Position(pos, out var articleName, out var articleNumber, out var offset, out var length))
				{
					// For this id, a name with exactly two dots keeps the text before its second
					// dot, so "A.B.C" becomes "A.B". Names starting with JUD., PHM. or OB. keep
					// only the text before the first dot, so "JUD.1.C" becomes "JUD". Names with
					// another count of dots are unchanged.
					if (resourceId == "LLS:1.0.71")
					{
						int prefixEndIndex = articleName.IndexOf('.');
						if (prefixEndIndex != -1)
						{
							int suffixStartIndex = articleName.IndexOf('.', prefixEndIndex + 1);
							if (suffixStartIndex != -1 && articleName.IndexOf('.', suffixStartIndex + 1) == -1)
							{
								int endIndexExclusive = suffixStartIndex;
								if (Regex.IsMatch(articleName, "^(JUD|PHM|OB)\\."))
								{
									// Nuke the suffix instead of preserving it
									endIndexExclusive = prefixEndIndex;
								}

								articleName = articleName.Substring(0, endIndexExclusive);
							}
						}
					}
					else if (resourceId == "LLS:20.10.2")
					{
						articleName = articleName.ToUpperInvariant();
					}

					// Article lengths
					parameters.TryGetValue("start-article-length", out var articleLength);

					parameters.TryGetValue("start-hint", out var hint);
					parameters.TryGetValue("start-hint-length", out var hintLength);
					// A StartPosition is written only when article length and hint length are both
					// present, and the hint text is present or its length is "0"; otherwise
					// CreateRangeFromParameters finds no start and returns null.
					if (!string.IsNullOrEmpty(articleLength) && !string.IsNullOrEmpty(hintLength))
					{
						if (!string.IsNullOrEmpty(hint) || hintLength == "0")
						{
							builder["StartPosition"] = new ParametersDictionary("Article", articleName, "Offset",
								offset, "ArticleLength", articleLength, "OffsetInContext", hintLength, "Context", hint).ToString();
						}
					}

					// A length of "0" yields no EndPosition, so the result reads back as a
					// start-only range.
					if (length != "0")
					{
						parameters.TryGetValue("end-article-length", out var endArticleLength);

						parameters.TryGetValue("end-hint", out var endHint);
						parameters.TryGetValue("end-hint-length", out var endHintLength);
						if (!string.IsNullOrEmpty(endArticleLength) && !string.IsNullOrEmpty(endHintLength))
						{
							var endHintVal = InvariantConvert.TryParseInt32(endHintLength);
							if (endHintVal != null && endHint != null)
							{
								// The hint offset becomes the text length minus the saved value: a
								// 30-character end hint with end-hint-length 12 gives
								// OffsetInContext "18", while a saved 40 gives -10 and keeps "40".
								int hintOffset = endHint.Length - endHintVal.Value;
								if (hintOffset > 0)
								{
									endHintLength = hintOffset.ToInvariantString();
								}
							}

							// The end reuses the start's article name and Offset, with the span
							// length carried as OffsetOffset.
							builder["EndPosition"] = new ParametersDictionary("Article", articleName, "Offset", offset,
								"OffsetOffset", length, "ArticleLength", endArticleLength, "OffsetInContext", endHintLength,
								"Context", endHint).ToString();
						}
					}
				}
			}

			return builder.ToParametersDictionary();
		}

		#region Private Methods / Functions

		// Ex LLS-AOL:219644.4.4
		private static readonly Regex s_regexLdls3Position = new Regex(@"^LLS-AOL:(\d+)(<([^>]+)>)?\.(\d+)\.(\d+)$");

		private static bool GetLdls3Position(string input, out string articleName, out string articleNumber,
			out string offset, out string length)
		{
			var match = s_regexLdls3Position.Match(input);
			if (!match.Success)
			{
				articleName = null;
				articleNumber = null;
				offset = null;
				length = null;
				return false;
			}

			var groups = match.Groups;
			articleNumber = groups[1].Value;
			// Group 3 is the text inside the optional angle brackets; when they are absent its
			// Value is an empty string, not null.
			articleName = groups[3].Value;
			offset = groups[4].Value;
			length = groups[5].Value;
			return true;
		}

		/// <summary>
		/// Used here only for the warning about a reversed range read from another version.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger(nameof(LorvinixResourceTextRange));

		#endregion

		#region Member Data

		/// <summary>
		/// Used for every offset lookup and for the equivalence checks in Equals and CompareTo.
		/// </summary>
		private readonly LorvinixResource m_resource;

		/// <summary>
		/// The set operations read m_start as the lower bound and m_end as the upper bound of the
		/// range.
		/// </summary>
		private readonly LorvinixResourceTextRangeEndpoint m_start;

		private readonly LorvinixResourceTextRangeEndpoint m_end;

		#endregion
	}

	/// <summary>
	/// Endpoints are ordered only by TotalCharacterOffset, so two endpoints with the same total but
	/// different article numbers compare as equal.
	/// </summary>
	public readonly struct LorvinixResourceTextRangeEndpoint : IComparable<LorvinixResourceTextRangeEndpoint>
	{
		public LorvinixResourceTextRangeEndpoint(LorvinixResourceTextRangeEndpoint endpoint)
		{
			// Copies all three values from an existing endpoint; the constructors taking endpoints
			// use this form.
			TotalCharacterOffset = endpoint.TotalCharacterOffset;
			Article = endpoint.Article;
			Offset = endpoint.Offset;
		}

		public int CompareTo(LorvinixResourceTextRangeEndpoint other)
		{
			return TotalCharacterOffset.CompareTo(other.TotalCharacterOffset);
		}

		public LorvinixResourceTextRangeEndpoint(int totalCharacterOffset, int article, int offset)
		{
			TotalCharacterOffset = totalCharacterOffset;
			Article = article;
			Offset = offset;
		}

		/// <summary>
		/// Total number of characters offset across the Resource (including all other articles)
		/// </summary>
		public int TotalCharacterOffset { get; }

		/// <summary>
		/// Article number passed to resource methods such as GetExactText and
		/// GetAbsoluteCharacterOffset.
		/// </summary>
		public int Article { get; }

		/// <summary>
		/// Offset number of characters into the current article
		/// </summary>
		public int Offset { get; }
	}
}
