/*
 * Sends each resource query to the native API as a request DTO that carries the resource file
 * path, and unpacks the answer. Upgrades of positions between resource versions go through
 * PositionUpgradeUtility. That utility gets a manifest read from a baggage file inside the
 * resource, plus ReadBaggageFile as a delegate so it can load further baggage. Most methods unwrap
 * the answer's nullable fields with .Value and so throw when the native side leaves them out. A
 * few turn a missing answer into null, -1 or false instead.
 */
using System;
using System.IO;
using Torbevex.XamarinApiNative.v1;
using Libronix.DigitalLibrary;
using Libronix.Utility.Threading;
using ResourceTextUnit = Libronix.DigitalLibrary.ResourceTextUnit;

namespace Shared.Api.Lorvinix
{
	public sealed class LorvinixResourceCore
	{
		private readonly string m_filePath;
		/// <summary>
		/// Built on first access and cached. It holds null when the baggage file is absent or the
		/// manifest cannot be created from it.
		/// </summary>
		private readonly Lazy<PositionUpgradeManifest> m_positionUpgradeManifest;
		private readonly XamarinApiNative m_xamarinApiNative;

		public LorvinixResourceCore(string filePath, XamarinApiNative xamarinApiNative)
		{
			m_filePath = filePath;
			m_xamarinApiNative = xamarinApiNative;
			m_positionUpgradeManifest = new Lazy<PositionUpgradeManifest>(() => TryGetPositionUpgradeManifest());
		}

		/// <summary>
		/// Static so an id can be checked before any instance exists. It gives null when the native
		/// call returns no response.
		/// </summary>
		internal static string GetResourceIdForPath(XamarinApiNative xamarinApiNative, string path)
		{
			return xamarinApiNative.GetResourceId(new GetResourceIdRequestDto { ResourceFilePath = path })?.ResourceId;
		}

		internal string GetMilestoneIndexConnectionString()
		{
			return m_xamarinApiNative.GetMilestoneIndexConnectionString(new GetMilestoneIndexConnectionStringRequestDto { ResourceFilePath = m_filePath }).MilestoneIndexConnectionString;
		}

		internal string GetResourceVersion()
		{
			return m_xamarinApiNative.GetResourceVersion(new GetResourceVersionRequestDto { ResourceFilePath = m_filePath }).ResourceVersion;
		}

		/// <summary>
		/// The offset and length are absolute indexed values, not article-relative ones.
		/// </summary>
		internal string ExportRichText(int indexedOffset, int indexedLength, ResourceRichTextSettings settings)
		{
			return m_xamarinApiNative.GetRichTextForTextRange(new GetRichTextForTextRangeRequestDto
			{
				ResourceFilePath = m_filePath,
				IndexedOffset = indexedOffset,
				IndexedLength = indexedLength
			}).RichText;
		}

		internal PositionUpgradeManifest PositionUpgradeManifest => m_positionUpgradeManifest.Value;

		/// <summary>
		/// The baggage bytes are wrapped in a MemoryStream that is disposed once TryCreate returns.
		/// </summary>
		private PositionUpgradeManifest TryGetPositionUpgradeManifest()
		{
			// retrieve the data from the resource
			var file = ReadBaggageFile("position_upgrade_manifest.dat");
			if (file == null)
				return null;

			using (var stream = new MemoryStream(file))
				return PositionUpgradeManifest.TryCreate(stream);
		}

		/// <summary>
		/// ReadBaggageFile is passed as a delegate so the utility can read whatever other baggage
		/// files the manifest refers to.
		/// </summary>
		internal bool UpgradeVersionedAbsoluteOffset(string resourceVersion, int oldOffset,
			out int newOffset) => PositionUpgradeUtility.UpgradeVersionedAbsoluteOffset(PositionUpgradeManifest, ReadBaggageFile, resourceVersion, oldOffset, out newOffset);

		internal bool UpgradeVersionedAbsoluteOffsetLength(string resourceVersion, int oldOffset, int oldLength,
			out int newOffset, out int newLength) => PositionUpgradeUtility.UpgradeVersionedAbsoluteOffsetLength(PositionUpgradeManifest, ReadBaggageFile, resourceVersion, oldOffset, oldLength, out newOffset, out newLength);

		internal bool GetVersionedArticleAbsoluteOffset(string resourceVersion, string article, out int offset) => PositionUpgradeUtility.GetVersionedArticleAbsoluteOffset(PositionUpgradeManifest, ReadBaggageFile, resourceVersion, article, out offset);

		/// <summary>
		/// Gives null when the native call returns no response. contextData is dereferenced, so it
		/// must not be null.
		/// </summary>
		internal int? GetOffsetFromDurablePositionContext(int article, int offset, DurablePositionContextData contextData,
			int startArticle, int startOffset, int originalLength, bool returnEndOfArticleOnFailure)
		{
			return m_xamarinApiNative.GetOffsetFromDurablePositionContext(new GetOffsetFromDurablePositionContextRequestDto
			{
				ResourceFilePath = m_filePath,
				Article = article,
				Offset = offset,
				Context = new DurablePositionContextDataDto
				{
					ArticleLength = contextData.ArticleLength,
					OffsetInContext = contextData.OffsetInContext,
					PositionContext = contextData.Context,
				},
				StartArticle = startArticle,
				StartOffset = startOffset,
				OriginalLength = originalLength,
				ReturnEndOfArticleOnFailure = returnEndOfArticleOnFailure
			})?.AbsoluteOffset;
		}

		/// <summary>
		/// Gives null when there is no response; the caller's .Value turns that into an exception.
		/// </summary>
		internal int? GetAbsoluteOffsetFromArticleAndOffset(int article, int offset)
		{
			return m_xamarinApiNative.GetAbsoluteOffsetFromArticleAndOffset(new GetAbsoluteOffsetFromArticleAndOffsetRequestDto
			{
				Article = article,
				Offset = offset,
				ResourceFilePath = m_filePath
			})?.AbsoluteOffset;
		}

		/// <summary>
		/// Gives -1 when there is no response or it carries no article number.
		/// </summary>
		internal int ArticleIdToArticleNumber(string articleId)
		{
			return m_xamarinApiNative.ArticleIdToArticleNumber(new ArticleIdToArticleNumberRequestDto
			{
				ArticleId = articleId,
				ResourceFilePath = m_filePath
			})?.ArticleNumber ?? -1;
		}

		/// <summary>
		/// The ref values are written only when both article and offset come back. Otherwise the
		/// caller's values stay as they were and false is returned.
		/// </summary>
		internal bool ExtractArticleAndOffset(string position, ref int article, ref int offset)
		{
			var resultDto = m_xamarinApiNative.ExtractArticleAndOffset(new ExtractArticleAndOffsetRequestDto
			{
				Position = position,
				ResourceFilePath = m_filePath
			});

			if (resultDto.Article is int && resultDto.Offset is int)
			{
				article = resultDto.Article.Value;
				offset = resultDto.Offset.Value;
				return true;
			}
			return false;
		}

		internal string ArticleNumberToArticleId(int articleNumber)
		{
			return m_xamarinApiNative.ArticleNumberToArticleId(new ArticleNumberToArticleIdRequestDto
			{
				ArticleNumber = articleNumber,
				ResourceFilePath = m_filePath
			}).ArticleId;
		}

		internal void GetAbsoluteRangeFromArticle(int article, out int absoluteStart, out int absoluteLast)
		{
			var response = m_xamarinApiNative.GetAbsoluteRangeFromArticle(new GetAbsoluteRangeFromArticleRequestDto
			{
				Article = article,
				ResourceFilePath = m_filePath
			});

			// The native AbsoluteEnd is reported as absoluteLast.
			absoluteStart = response.AbsoluteStart.Value;
			absoluteLast = response.AbsoluteEnd.Value;
		}

		internal (int article, int startOffset, int length) TryExpandToUnit(ResourceTextUnit unit, int absoluteOffset, int length)
		{
			// The unit is sent as the lower-case name of its Kind enum value.
			var response = m_xamarinApiNative.TryExpandToUnit(new TryExpandToUnitRequestDto
			{
				Unit = new Torbevex.XamarinApiNative.v1.ResourceTextUnit(unit.Kind.ToString().ToLowerInvariant()),
				AbsoluteOffset = absoluteOffset,
				Length = length,
				ResourceFilePath = m_filePath
			});
			return (response.Article.Value, response.ArticleOffset.Value, response.Length.Value);
		}

		internal (int article, int startOffset, int length) TryMoveToUnit(ResourceTextUnit unit, int unitsToMove, int absoluteOffset, int length)
		{
			var response = m_xamarinApiNative.TryMoveToUnit(new TryMoveToUnitRequestDto
			{
				Unit = new Torbevex.XamarinApiNative.v1.ResourceTextUnit(unit.Kind.ToString().ToLowerInvariant()),
				UnitsToMove = unitsToMove,
				AbsoluteOffset = absoluteOffset,
				Length = length,
				ResourceFilePath = m_filePath
			});
			return (response.Article.Value, response.ArticleOffset.Value, response.Length.Value);
		}

		internal string GetExactText(int article, int start, int end)
			=> m_xamarinApiNative.GetExactText(new GetExactTextRequestDto
			{
				Article = article,
				Start = start,
				End = end,
				ResourceFilePath = m_filePath,
			}).Text;

		internal bool GetArticleOffsetFromAbsoluteCharacter(int absolute, out int article, out int offset)
		{
			var dto = m_xamarinApiNative.GetArticleOffsetFromAbsoluteCharacter(new GetArticleOffsetFromAbsoluteCharacterRequestDto
			{
				IndexedOffset = absolute,
				ResourceFilePath = m_filePath
			});

			// A failed lookup carries no article or offset; they read as 0 and false is returned.
			article = dto.Article.GetValueOrDefault();
			offset = dto.Offset.GetValueOrDefault();
			// Success is unwrapped with .Value, so a response without it throws instead of
			// returning false.
			return dto.Success.Value;
		}

		internal DurablePositionContextData GetDurablePositionContext(int article, int offset)
		{
			var contextDto = m_xamarinApiNative.GetDurablePositionContext(new GetDurablePositionContextRequestDto
			{
				Article = article,
				Offset = offset,
				ResourceFilePath = m_filePath
			}).Context;

			// Null when the native side has no context. If a context does exist, its
			// OffsetInContext and ArticleLength must be present, or .Value throws.
			if (contextDto is object)
				return new DurablePositionContextData(contextDto.PositionContext, contextDto.OffsetInContext.Value, contextDto.ArticleLength.Value);
			return null;
		}

		/// <summary>
		/// Gives whatever bytes the native side returns for the named file inside the resource.
		/// TryGetPositionUpgradeManifest treats null as an absent file.
		/// </summary>
		byte[] ReadBaggageFile(string baggageFilePath)
		{
			return m_xamarinApiNative.ReadBaggageFile(m_filePath, baggageFilePath);
		}
	}
}
