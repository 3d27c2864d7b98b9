using System;

namespace Torbevex.XamarinApiNative.v1
{
	// Get byte offset from a durable position
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetOffsetFromDurablePositionContextRequestDto : Facility.Core.ServiceDto<GetOffsetFromDurablePositionContextRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetOffsetFromDurablePositionContextRequestDto"/> class.
		/// </summary>
		public GetOffsetFromDurablePositionContextRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// Article index.
		/// </summary>
		public int? Article { get; set; }

		/// <summary>
		/// Byte offset within the article.
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// The durable position context to search for.
		/// </summary>
		public DurablePositionContextDataDto Context { get; set; }

		/// <summary>
		/// The starting article from which to search for the context.
		/// </summary>
		public int? StartArticle { get; set; }

		/// <summary>
		/// The starting offset within startArticle.
		/// </summary>
		public int? StartOffset { get; set; }

		/// <summary>
		/// The length of the text that was originally selected.  If the length returned in contextData is -1 (because these durable positions were recorded on an older version that didn't return it) pass in -1 here. Pass in the length of the text, if selected, or 0 if no text was selected.
		/// </summary>
		public int? OriginalLength { get; set; }

		/// <summary>
		/// Sets whether to return end of article or -1 if not found
		/// </summary>
		public bool? ReturnEndOfArticleOnFailure { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetOffsetFromDurablePositionContextRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && Article == other.Article && Offset == other.Offset && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Context, other.Context) && StartArticle == other.StartArticle && StartOffset == other.StartOffset && OriginalLength == other.OriginalLength && ReturnEndOfArticleOnFailure == other.ReturnEndOfArticleOnFailure;
		}
	}
}
