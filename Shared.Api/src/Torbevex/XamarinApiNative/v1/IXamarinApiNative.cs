using Facility.Core;

namespace Torbevex.XamarinApiNative.v1
{
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public interface IXamarinApiNative
	{
		/// <summary>
		/// GetMilestoneIndexConnectionString method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetMilestoneIndexConnectionStringResponseDto>> GetMilestoneIndexConnectionStringAsync(GetMilestoneIndexConnectionStringRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// Gets the driver version number for a open resource
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetResourceDriverVersionResponseDto>> GetResourceDriverVersionAsync(GetResourceDriverVersionRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// GetResourceVersion method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetResourceVersionResponseDto>> GetResourceVersionAsync(GetResourceVersionRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// GetResourceId method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetResourceIdResponseDto>> GetResourceIdAsync(GetResourceIdRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// GetRichTextForTextRange method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetRichTextForTextRangeResponseDto>> GetRichTextForTextRangeAsync(GetRichTextForTextRangeRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// GetPlainTextForTextRange method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetPlainTextForTextRangeResponseDto>> GetPlainTextForTextRangeAsync(GetPlainTextForTextRangeRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// HasBaggageFile method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<HasBaggageFileResponseDto>> HasBaggageFileAsync(HasBaggageFileRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// CheckLicenses method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<CheckLicensesResponseDto>> CheckLicensesAsync(CheckLicensesRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// Gets the offset and resource id from the specified durable position.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetOffsetFromDurablePositionContextResponseDto>> GetOffsetFromDurablePositionContextAsync(GetOffsetFromDurablePositionContextRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// Gets the absolute offset from an article offset pair
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>> GetAbsoluteOffsetFromArticleAndOffsetAsync(GetAbsoluteOffsetFromArticleAndOffsetRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// GetArticleOffsetFromAbsoluteCharacter method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetArticleOffsetFromAbsoluteCharacterResponseDto>> GetArticleOffsetFromAbsoluteCharacterAsync(GetArticleOffsetFromAbsoluteCharacterRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// ArticleIdToArticleNumber method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<ArticleIdToArticleNumberResponseDto>> ArticleIdToArticleNumberAsync(ArticleIdToArticleNumberRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// ArticleNumberToArticleId method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<ArticleNumberToArticleIdResponseDto>> ArticleNumberToArticleIdAsync(ArticleNumberToArticleIdRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// Extracts article and offset from a resource
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<ExtractArticleAndOffsetResponseDto>> ExtractArticleAndOffsetAsync(ExtractArticleAndOffsetRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// Gets the absolute character range from an article
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetAbsoluteRangeFromArticleResponseDto>> GetAbsoluteRangeFromArticleAsync(GetAbsoluteRangeFromArticleRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// TryExpandToUnit method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<TryExpandToUnitResponseDto>> TryExpandToUnitAsync(TryExpandToUnitRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// TryMoveToUnit method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<TryMoveToUnitResponseDto>> TryMoveToUnitAsync(TryMoveToUnitRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// Gets exact text
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetExactTextResponseDto>> GetExactTextAsync(GetExactTextRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// Gets the durable position context for the offset within the open resource.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<GetDurablePositionContextResponseDto>> GetDurablePositionContextAsync(GetDurablePositionContextRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

		/// <summary>
		/// CrashNative method.
		/// </summary>
		System.Threading.Tasks.Task<ServiceResult<CrashNativeResponseDto>> CrashNativeAsync(CrashNativeRequestDto request, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
	}
}
