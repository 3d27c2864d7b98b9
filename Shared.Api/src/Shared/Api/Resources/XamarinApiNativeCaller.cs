/*
 * Takes a method name and its JSON request and hands them to the matching async method of the
 * native engine through XamarinApiUtility.ExecuteMethodAsync. Each case supplies the request and
 * response DTO types for its method. The engine sits behind a Lazy and is read only inside a
 * matched case, so it is created on the first call to a known name, not when the caller is built.
 * Every call gets the token of the caller's own cancellation source, and Dispose cancels that
 * source.
 */
using Torbevex.XamarinApiNative.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	/// <summary>
	/// Dispatches the native engine's methods to IXamarinApiNative by name, so the host (and
	/// XamarinApiNativeTestHarness) can call the engine directly. Each name pairs with its request
	/// and response DTOs.
	/// </summary>
	public sealed class XamarinApiNativeCaller : IXamarinApiCaller
	{
		/// <summary>
		/// Only stores the Lazy; nothing is resolved here. In ServiceNameResolution the factory
		/// resolves the engine from the user's lifetime scope.
		/// </summary>
		public XamarinApiNativeCaller(Lazy<IXamarinApiNative> api)
		{
			m_api = api;
		}

		/// <summary>
		/// Reads the static ApiName on every access, so Name and the error text below always show
		/// the same value.
		/// </summary>
		public string Name => ApiName;

		/// <summary>
		/// Reads the token fresh on each call. Calls must come before Dispose, because reading
		/// Token from a disposed CancellationTokenSource throws ObjectDisposedException.
		/// </summary>
		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			// Matching is an ordinal string switch. m_api.Value is evaluated only after a case
			// matches, so an unknown name throws below without creating the engine.
			switch (name)
			{
			case "getMilestoneIndexConnectionString":
				// Passes the engine's method as a delegate. The two type arguments must be the
				// DTOs that this method takes and returns, or the generic call will not compile
				// against it.
				return XamarinApiUtility.ExecuteMethodAsync<GetMilestoneIndexConnectionStringRequestDto, GetMilestoneIndexConnectionStringResponseDto>(m_api.Value.GetMilestoneIndexConnectionStringAsync, requestJson, cancellationToken);
			case "getResourceDriverVersion":
				return XamarinApiUtility.ExecuteMethodAsync<GetResourceDriverVersionRequestDto, GetResourceDriverVersionResponseDto>(m_api.Value.GetResourceDriverVersionAsync, requestJson, cancellationToken);
			case "getResourceVersion":
				return XamarinApiUtility.ExecuteMethodAsync<GetResourceVersionRequestDto, GetResourceVersionResponseDto>(m_api.Value.GetResourceVersionAsync, requestJson, cancellationToken);
			case "getResourceId":
				return XamarinApiUtility.ExecuteMethodAsync<GetResourceIdRequestDto, GetResourceIdResponseDto>(m_api.Value.GetResourceIdAsync, requestJson, cancellationToken);
			case "getRichTextForTextRange":
				return XamarinApiUtility.ExecuteMethodAsync<GetRichTextForTextRangeRequestDto, GetRichTextForTextRangeResponseDto>(m_api.Value.GetRichTextForTextRangeAsync, requestJson, cancellationToken);
			case "getPlainTextForTextRange":
				return XamarinApiUtility.ExecuteMethodAsync<GetPlainTextForTextRangeRequestDto, GetPlainTextForTextRangeResponseDto>(m_api.Value.GetPlainTextForTextRangeAsync, requestJson, cancellationToken);
			case "hasBaggageFile":
				return XamarinApiUtility.ExecuteMethodAsync<HasBaggageFileRequestDto, HasBaggageFileResponseDto>(m_api.Value.HasBaggageFileAsync, requestJson, cancellationToken);
			case "checkLicenses":
				return XamarinApiUtility.ExecuteMethodAsync<CheckLicensesRequestDto, CheckLicensesResponseDto>(m_api.Value.CheckLicensesAsync, requestJson, cancellationToken);
			case "getOffsetFromDurablePositionContext":
				return XamarinApiUtility.ExecuteMethodAsync<GetOffsetFromDurablePositionContextRequestDto, GetOffsetFromDurablePositionContextResponseDto>(m_api.Value.GetOffsetFromDurablePositionContextAsync, requestJson, cancellationToken);
			case "getAbsoluteOffsetFromArticleAndOffset":
				return XamarinApiUtility.ExecuteMethodAsync<GetAbsoluteOffsetFromArticleAndOffsetRequestDto, GetAbsoluteOffsetFromArticleAndOffsetResponseDto>(m_api.Value.GetAbsoluteOffsetFromArticleAndOffsetAsync, requestJson, cancellationToken);
			case "getArticleOffsetFromAbsoluteCharacter":
				return XamarinApiUtility.ExecuteMethodAsync<GetArticleOffsetFromAbsoluteCharacterRequestDto, GetArticleOffsetFromAbsoluteCharacterResponseDto>(m_api.Value.GetArticleOffsetFromAbsoluteCharacterAsync, requestJson, cancellationToken);
			case "articleIdToArticleNumber":
				return XamarinApiUtility.ExecuteMethodAsync<ArticleIdToArticleNumberRequestDto, ArticleIdToArticleNumberResponseDto>(m_api.Value.ArticleIdToArticleNumberAsync, requestJson, cancellationToken);
			case "articleNumberToArticleId":
				return XamarinApiUtility.ExecuteMethodAsync<ArticleNumberToArticleIdRequestDto, ArticleNumberToArticleIdResponseDto>(m_api.Value.ArticleNumberToArticleIdAsync, requestJson, cancellationToken);
			case "extractArticleAndOffset":
				return XamarinApiUtility.ExecuteMethodAsync<ExtractArticleAndOffsetRequestDto, ExtractArticleAndOffsetResponseDto>(m_api.Value.ExtractArticleAndOffsetAsync, requestJson, cancellationToken);
			case "getAbsoluteRangeFromArticle":
				return XamarinApiUtility.ExecuteMethodAsync<GetAbsoluteRangeFromArticleRequestDto, GetAbsoluteRangeFromArticleResponseDto>(m_api.Value.GetAbsoluteRangeFromArticleAsync, requestJson, cancellationToken);
			case "tryExpandToUnit":
				return XamarinApiUtility.ExecuteMethodAsync<TryExpandToUnitRequestDto, TryExpandToUnitResponseDto>(m_api.Value.TryExpandToUnitAsync, requestJson, cancellationToken);
			case "tryMoveToUnit":
				return XamarinApiUtility.ExecuteMethodAsync<TryMoveToUnitRequestDto, TryMoveToUnitResponseDto>(m_api.Value.TryMoveToUnitAsync, requestJson, cancellationToken);
			case "getExactText":
				return XamarinApiUtility.ExecuteMethodAsync<GetExactTextRequestDto, GetExactTextResponseDto>(m_api.Value.GetExactTextAsync, requestJson, cancellationToken);
			case "getDurablePositionContext":
				return XamarinApiUtility.ExecuteMethodAsync<GetDurablePositionContextRequestDto, GetDurablePositionContextResponseDto>(m_api.Value.GetDurablePositionContextAsync, requestJson, cancellationToken);
			case "crashNative":
				return XamarinApiUtility.ExecuteMethodAsync<CrashNativeRequestDto, CrashNativeResponseDto>(m_api.Value.CrashNativeAsync, requestJson, cancellationToken);
			}

			// Only the exact, case-sensitive names above match; any other name throws synchronously.
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		/// <summary>
		/// Cancels before disposing, so any call still holding the token sees the cancellation
		/// before the source goes away.
		/// </summary>
		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		/// <summary>
		/// The name under which ServiceNameResolution reports this api, through Name.
		/// </summary>
		public static string ApiName = "XamarinApiNative";

		/// <summary>
		/// Lazy engine shared by every dispatched call of this caller.
		/// </summary>
		private readonly Lazy<IXamarinApiNative> m_api;
		/// <summary>
		/// One source for the caller's lifetime. Every call shares its token.
		/// </summary>
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
