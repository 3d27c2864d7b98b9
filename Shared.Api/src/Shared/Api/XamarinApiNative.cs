/*
 * Exposes a native library through a typed service interface by passing JSON requests to one
 * dispatch entry point. Each request method serializes its request DTO with ServiceJsonUtility,
 * passes it with a fixed camel-case method name to m_nativeInterop.HandleRequest, and deserializes
 * the returned JSON into the matching response DTO. Initialize, Uninitialize and CreateApiForUser
 * forward their arguments to the interop object directly. ReadBaggageFile is the only member that
 * returns raw bytes: it copies a native buffer into a managed array and then hands the buffer back
 * to the interop object to free. The only state is the interop reference set in the constructor.
 */
using System;
using Facility.Core;
using Torbevex.XamarinApiNative.v1;

namespace Shared.Api
{
	/// <summary>
	/// Every member delegates to m_nativeInterop, so exceptions thrown by the interop object or by
	/// JSON conversion reach the caller unchanged.
	/// </summary>
	public sealed class XamarinApiNative : IXamarinApiNative
	{
		/// <summary>
		/// Passes the path through as given; no null or empty check is made here.
		/// </summary>
		public void Initialize(string lrSystemPath)
		{
			m_nativeInterop.Initialize(lrSystemPath);
		}

		/// <summary>
		/// Forwards to the interop object with no local bookkeeping, so nothing here tracks whether
		/// Initialize was called first.
		/// </summary>
		public void Uninitialize()
		{
			m_nativeInterop.Uninitialize();
		}

		/// <summary>
		/// Both arguments go to the interop object unchanged.
		/// </summary>
		public void CreateApiForUser(string userId, string licensesPath)
		{
			m_nativeInterop.CreateApiForUser(userId, licensesPath);
		}

		/// <summary>
		/// Returns null when the interop call reports false, otherwise a new managed array holding
		/// a copy of the native bytes; for example, a reported length of 5 gives a 5-element array.
		/// </summary>
		public byte[] ReadBaggageFile(string resourceFilePath, string baggageFilePath)
		{
			byte[] result = null;
			// The out values are a pointer to native memory and its byte count, both as IntPtr;
			// they are read only when the call returns true.
			if (m_nativeInterop.ReadBaggageFile(resourceFilePath, baggageFilePath, out IntPtr nativeBytes, out IntPtr length))
			{
				// IntPtr.ToInt32 throws OverflowException in a 64-bit process if the length is
				// larger than Int32.MaxValue.
				int byteLength = length.ToInt32();
				// A length of zero yields an empty array, not null, so callers can tell an empty
				// file from a failed read.
				result = new byte[byteLength];
				// Copies byteLength bytes from the native pointer into result starting at index 0;
				// after this the managed array no longer depends on the native memory.
				System.Runtime.InteropServices.Marshal.Copy(nativeBytes, result, 0, byteLength);
				// Must come after the copy: freeing first would make Marshal.Copy read memory that
				// has already been released.
				m_nativeInterop.FreeByteArray(nativeBytes);
			}
			return result;
		}

		/// <summary>
		/// The interop reference is stored without a null check, so a null argument surfaces as a
		/// NullReferenceException on the first call.
		/// </summary>
		public XamarinApiNative(IXamarinApiNativeInterop nativeInterop)
		{
			m_nativeInterop = nativeInterop;
		}

		/// <summary>
		/// There is no await, so the method runs synchronously and returns an already completed
		/// task; the cancellation token is never read. A ServiceResult is only produced when the
		/// call succeeds, and an exception from HandleRequest or FromJson faults the returned task
		/// instead of producing a failed ServiceResult.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetMilestoneIndexConnectionStringResponseDto>> GetMilestoneIndexConnectionStringAsync(GetMilestoneIndexConnectionStringRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			// Worked path: the request DTO becomes a JSON string, HandleRequest receives
			// ("getMilestoneIndexConnectionString", that JSON), and the JSON string it returns is
			// deserialized and wrapped with ServiceResult.Success.
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetMilestoneIndexConnectionStringResponseDto>(m_nativeInterop.HandleRequest("getMilestoneIndexConnectionString", ServiceJsonUtility.ToJson(request))));
		}

		/// <summary>
		/// Same round trip as the async variant but returns the DTO directly, and exceptions
		/// propagate straight to the caller.
		/// </summary>
		public GetMilestoneIndexConnectionStringResponseDto GetMilestoneIndexConnectionString(GetMilestoneIndexConnectionStringRequestDto request)
		{
			// The method-name string must be identical in the sync and async members so both reach
			// the same native handler.
			return ServiceJsonUtility.FromJson<GetMilestoneIndexConnectionStringResponseDto>(m_nativeInterop.HandleRequest("getMilestoneIndexConnectionString", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same JSON round trip, routed by the name "getResourceDriverVersion".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetResourceDriverVersionResponseDto>> GetResourceDriverVersionAsync(GetResourceDriverVersionRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetResourceDriverVersionResponseDto>(m_nativeInterop.HandleRequest("getResourceDriverVersion", ServiceJsonUtility.ToJson(request))));
		}

		public GetResourceDriverVersionResponseDto GetResourceDriverVersion(GetResourceDriverVersionRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetResourceDriverVersionResponseDto>(m_nativeInterop.HandleRequest("getResourceDriverVersion", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern; the interop object receives "getResourceVersion" as the method name.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetResourceVersionResponseDto>> GetResourceVersionAsync(GetResourceVersionRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetResourceVersionResponseDto>(m_nativeInterop.HandleRequest("getResourceVersion", ServiceJsonUtility.ToJson(request))));
		}

		public GetResourceVersionResponseDto GetResourceVersion(GetResourceVersionRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetResourceVersionResponseDto>(m_nativeInterop.HandleRequest("getResourceVersion", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getResourceId"; the token is again ignored.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetResourceIdResponseDto>> GetResourceIdAsync(GetResourceIdRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetResourceIdResponseDto>(m_nativeInterop.HandleRequest("getResourceId", ServiceJsonUtility.ToJson(request))));
		}

		public GetResourceIdResponseDto GetResourceId(GetResourceIdRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetResourceIdResponseDto>(m_nativeInterop.HandleRequest("getResourceId", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getRichTextForTextRange"; range values travel only inside the
		/// serialized request, so this class does not check them.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetRichTextForTextRangeResponseDto>> GetRichTextForTextRangeAsync(GetRichTextForTextRangeRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetRichTextForTextRangeResponseDto>(m_nativeInterop.HandleRequest("getRichTextForTextRange", ServiceJsonUtility.ToJson(request))));
		}

		public GetRichTextForTextRangeResponseDto GetRichTextForTextRange(GetRichTextForTextRangeRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetRichTextForTextRangeResponseDto>(m_nativeInterop.HandleRequest("getRichTextForTextRange", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getPlainTextForTextRange", with the same pass-through of range
		/// fields.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetPlainTextForTextRangeResponseDto>> GetPlainTextForTextRangeAsync(GetPlainTextForTextRangeRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetPlainTextForTextRangeResponseDto>(m_nativeInterop.HandleRequest("getPlainTextForTextRange", ServiceJsonUtility.ToJson(request))));
		}

		public GetPlainTextForTextRangeResponseDto GetPlainTextForTextRange(GetPlainTextForTextRangeRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetPlainTextForTextRangeResponseDto>(m_nativeInterop.HandleRequest("getPlainTextForTextRange", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Unlike ReadBaggageFile, this check goes through the JSON HandleRequest channel rather
		/// than a dedicated byte call.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<HasBaggageFileResponseDto>> HasBaggageFileAsync(HasBaggageFileRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<HasBaggageFileResponseDto>(m_nativeInterop.HandleRequest("hasBaggageFile", ServiceJsonUtility.ToJson(request))));
		}

		public HasBaggageFileResponseDto HasBaggageFile(HasBaggageFileRequestDto request)
		{
			return ServiceJsonUtility.FromJson<HasBaggageFileResponseDto>(m_nativeInterop.HandleRequest("hasBaggageFile", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "checkLicenses"; whatever the native side reports is returned inside a
		/// Success result.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<CheckLicensesResponseDto>> CheckLicensesAsync(CheckLicensesRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<CheckLicensesResponseDto>(m_nativeInterop.HandleRequest("checkLicenses", ServiceJsonUtility.ToJson(request))));
		}

		public CheckLicensesResponseDto CheckLicenses(CheckLicensesRequestDto request)
		{
			return ServiceJsonUtility.FromJson<CheckLicensesResponseDto>(m_nativeInterop.HandleRequest("checkLicenses", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getOffsetFromDurablePositionContext".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetOffsetFromDurablePositionContextResponseDto>> GetOffsetFromDurablePositionContextAsync(GetOffsetFromDurablePositionContextRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetOffsetFromDurablePositionContextResponseDto>(m_nativeInterop.HandleRequest("getOffsetFromDurablePositionContext", ServiceJsonUtility.ToJson(request))));
		}

		public GetOffsetFromDurablePositionContextResponseDto GetOffsetFromDurablePositionContext(GetOffsetFromDurablePositionContextRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetOffsetFromDurablePositionContextResponseDto>(m_nativeInterop.HandleRequest("getOffsetFromDurablePositionContext", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getAbsoluteOffsetFromArticleAndOffset".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>> GetAbsoluteOffsetFromArticleAndOffsetAsync(GetAbsoluteOffsetFromArticleAndOffsetRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>(m_nativeInterop.HandleRequest("getAbsoluteOffsetFromArticleAndOffset", ServiceJsonUtility.ToJson(request))));
		}

		public GetAbsoluteOffsetFromArticleAndOffsetResponseDto GetAbsoluteOffsetFromArticleAndOffset(GetAbsoluteOffsetFromArticleAndOffsetRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>(m_nativeInterop.HandleRequest("getAbsoluteOffsetFromArticleAndOffset", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getArticleOffsetFromAbsoluteCharacter".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetArticleOffsetFromAbsoluteCharacterResponseDto>> GetArticleOffsetFromAbsoluteCharacterAsync(GetArticleOffsetFromAbsoluteCharacterRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetArticleOffsetFromAbsoluteCharacterResponseDto>(m_nativeInterop.HandleRequest("getArticleOffsetFromAbsoluteCharacter", ServiceJsonUtility.ToJson(request))));
		}

		public GetArticleOffsetFromAbsoluteCharacterResponseDto GetArticleOffsetFromAbsoluteCharacter(GetArticleOffsetFromAbsoluteCharacterRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetArticleOffsetFromAbsoluteCharacterResponseDto>(m_nativeInterop.HandleRequest("getArticleOffsetFromAbsoluteCharacter", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "articleIdToArticleNumber".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<ArticleIdToArticleNumberResponseDto>> ArticleIdToArticleNumberAsync(ArticleIdToArticleNumberRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<ArticleIdToArticleNumberResponseDto>(m_nativeInterop.HandleRequest("articleIdToArticleNumber", ServiceJsonUtility.ToJson(request))));
		}

		public ArticleIdToArticleNumberResponseDto ArticleIdToArticleNumber(ArticleIdToArticleNumberRequestDto request)
		{
			return ServiceJsonUtility.FromJson<ArticleIdToArticleNumberResponseDto>(m_nativeInterop.HandleRequest("articleIdToArticleNumber", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "articleNumberToArticleId".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<ArticleNumberToArticleIdResponseDto>> ArticleNumberToArticleIdAsync(ArticleNumberToArticleIdRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<ArticleNumberToArticleIdResponseDto>(m_nativeInterop.HandleRequest("articleNumberToArticleId", ServiceJsonUtility.ToJson(request))));
		}

		public ArticleNumberToArticleIdResponseDto ArticleNumberToArticleId(ArticleNumberToArticleIdRequestDto request)
		{
			return ServiceJsonUtility.FromJson<ArticleNumberToArticleIdResponseDto>(m_nativeInterop.HandleRequest("articleNumberToArticleId", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "extractArticleAndOffset".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<ExtractArticleAndOffsetResponseDto>> ExtractArticleAndOffsetAsync(ExtractArticleAndOffsetRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<ExtractArticleAndOffsetResponseDto>(m_nativeInterop.HandleRequest("extractArticleAndOffset", ServiceJsonUtility.ToJson(request))));
		}

		public ExtractArticleAndOffsetResponseDto ExtractArticleAndOffset(ExtractArticleAndOffsetRequestDto request)
		{
			return ServiceJsonUtility.FromJson<ExtractArticleAndOffsetResponseDto>(m_nativeInterop.HandleRequest("extractArticleAndOffset", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getAbsoluteRangeFromArticle".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetAbsoluteRangeFromArticleResponseDto>> GetAbsoluteRangeFromArticleAsync(GetAbsoluteRangeFromArticleRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetAbsoluteRangeFromArticleResponseDto>(m_nativeInterop.HandleRequest("getAbsoluteRangeFromArticle", ServiceJsonUtility.ToJson(request))));
		}

		public GetAbsoluteRangeFromArticleResponseDto GetAbsoluteRangeFromArticle(GetAbsoluteRangeFromArticleRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetAbsoluteRangeFromArticleResponseDto>(m_nativeInterop.HandleRequest("getAbsoluteRangeFromArticle", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "tryExpandToUnit"; the outcome is read only from the deserialized
		/// response DTO.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<TryExpandToUnitResponseDto>> TryExpandToUnitAsync(TryExpandToUnitRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<TryExpandToUnitResponseDto>(m_nativeInterop.HandleRequest("tryExpandToUnit", ServiceJsonUtility.ToJson(request))));
		}

		public TryExpandToUnitResponseDto TryExpandToUnit(TryExpandToUnitRequestDto request)
		{
			return ServiceJsonUtility.FromJson<TryExpandToUnitResponseDto>(m_nativeInterop.HandleRequest("tryExpandToUnit", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "tryMoveToUnit".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<TryMoveToUnitResponseDto>> TryMoveToUnitAsync(TryMoveToUnitRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<TryMoveToUnitResponseDto>(m_nativeInterop.HandleRequest("tryMoveToUnit", ServiceJsonUtility.ToJson(request))));
		}

		public TryMoveToUnitResponseDto TryMoveToUnit(TryMoveToUnitRequestDto request)
		{
			return ServiceJsonUtility.FromJson<TryMoveToUnitResponseDto>(m_nativeInterop.HandleRequest("tryMoveToUnit", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getExactText".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetExactTextResponseDto>> GetExactTextAsync(GetExactTextRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetExactTextResponseDto>(m_nativeInterop.HandleRequest("getExactText", ServiceJsonUtility.ToJson(request))));
		}

		public GetExactTextResponseDto GetExactText(GetExactTextRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetExactTextResponseDto>(m_nativeInterop.HandleRequest("getExactText", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Same pattern with "getDurablePositionContext".
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<GetDurablePositionContextResponseDto>> GetDurablePositionContextAsync(GetDurablePositionContextRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<GetDurablePositionContextResponseDto>(m_nativeInterop.HandleRequest("getDurablePositionContext", ServiceJsonUtility.ToJson(request))));
		}

		public GetDurablePositionContextResponseDto GetDurablePositionContext(GetDurablePositionContextRequestDto request)
		{
			return ServiceJsonUtility.FromJson<GetDurablePositionContextResponseDto>(m_nativeInterop.HandleRequest("getDurablePositionContext", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Forwarded like every other request under the name "crashNative"; whatever happens is
		/// decided on the native side, and the Success wrapping only occurs if HandleRequest
		/// returns.
		/// </summary>
		public async System.Threading.Tasks.Task<ServiceResult<CrashNativeResponseDto>> CrashNativeAsync(CrashNativeRequestDto request, System.Threading.CancellationToken cancellationToken)
		{
			return ServiceResult.Success(ServiceJsonUtility.FromJson<CrashNativeResponseDto>(m_nativeInterop.HandleRequest("crashNative", ServiceJsonUtility.ToJson(request))));
		}

		public CrashNativeResponseDto CrashNative(CrashNativeRequestDto request)
		{
			return ServiceJsonUtility.FromJson<CrashNativeResponseDto>(m_nativeInterop.HandleRequest("crashNative", ServiceJsonUtility.ToJson(request)));
		}

		/// <summary>
		/// Assigned once in the constructor and shared by every member; being readonly, it cannot
		/// be swapped after construction.
		/// </summary>
		private readonly IXamarinApiNativeInterop m_nativeInterop;
	}
}
