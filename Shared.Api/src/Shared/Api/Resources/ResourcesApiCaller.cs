/*
 * Dispatches ten resource operations, covering milestones, text ranges, resource positions, rich
 * and plain text, anchor previews and license checks, from a method name to IResourcesApi. Each
 * case hands XamarinApiUtility the API method, the untouched request JSON and the token of this
 * instance's CancellationTokenSource, returning the utility's task as is. The API is created
 * through a Lazy on the first matched call; Dispose cancels the shared token, then releases its
 * source.
 */
using Torbevex.ResourcesApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class ResourcesApiCaller : IXamarinApiCaller
	{
		public ResourcesApiCaller(Lazy<IResourcesApi> api)
		{
			m_api = api;
		}

		/// <summary>
		/// Name returns the static ApiName, shared by all instances.
		/// </summary>
		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			// All calls dispatched by this instance share this token, so cancellation applies to
			// every call the caller has started at once.
			var cancellationToken = m_cancellationTokenSource.Token;
			// For example, "getMilestonesAtOffset" selects GetMilestonesAtOffsetAsync, not
			// GetMilestonesInRangeAsync, since each string is compared whole and case-sensitively.
			switch (name)
			{
			case "getMilestonesInRange":
				return XamarinApiUtility.ExecuteMethodAsync<GetMilestonesInRangeRequestDto, GetMilestonesInRangeResponseDto>(m_api.Value.GetMilestonesInRangeAsync, requestJson, cancellationToken);
			case "getMilestonesAtOffset":
				return XamarinApiUtility.ExecuteMethodAsync<GetMilestonesAtOffsetRequestDto, GetMilestonesAtOffsetResponseDto>(m_api.Value.GetMilestonesAtOffsetAsync, requestJson, cancellationToken);
			case "getIntersectingMilestonesForReference":
				return XamarinApiUtility.ExecuteMethodAsync<GetIntersectingMilestonesForReferenceRequestDto, GetIntersectingMilestonesForReferenceResponseDto>(m_api.Value.GetIntersectingMilestonesForReferenceAsync, requestJson, cancellationToken);
			case "loadTextRange":
				return XamarinApiUtility.ExecuteMethodAsync<LoadTextRangeRequestDto, LoadTextRangeResponseDto>(m_api.Value.LoadTextRangeAsync, requestJson, cancellationToken);
			case "loadResourcePosition":
				return XamarinApiUtility.ExecuteMethodAsync<LoadResourcePositionRequestDto, LoadResourcePositionResponseDto>(m_api.Value.LoadResourcePositionAsync, requestJson, cancellationToken);
			case "getRichTextForTextRange":
				return XamarinApiUtility.ExecuteMethodAsync<GetRichTextForTextRangeRequestDto, GetRichTextForTextRangeResponseDto>(m_api.Value.GetRichTextForTextRangeAsync, requestJson, cancellationToken);
			case "getInputAnchorPreview":
				return XamarinApiUtility.ExecuteMethodAsync<GetInputAnchorPreviewRequestDto, GetInputAnchorPreviewResponseDto>(m_api.Value.GetInputAnchorPreviewAsync, requestJson, cancellationToken);
			case "getPlainTextForTextRange":
				return XamarinApiUtility.ExecuteMethodAsync<GetPlainTextForTextRangeRequestDto, GetPlainTextForTextRangeResponseDto>(m_api.Value.GetPlainTextForTextRangeAsync, requestJson, cancellationToken);
			case "richTextToPlainText":
				return XamarinApiUtility.ExecuteMethodAsync<RichTextToPlainTextRequestDto, RichTextToPlainTextResponseDto>(m_api.Value.RichTextToPlainTextAsync, requestJson, cancellationToken);
			case "checkLicenses":
				return XamarinApiUtility.ExecuteMethodAsync<CheckLicensesRequestDto, CheckLicensesResponseDto>(m_api.Value.CheckLicensesAsync, requestJson, cancellationToken);
			}

			// Unknown names throw synchronously before m_api.Value is read, so a bad name never
			// creates the IResourcesApi instance.
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			// Cancel must precede Dispose; the reverse order would throw ObjectDisposedException.
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "ResourcesApi";

		private readonly Lazy<IResourcesApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
