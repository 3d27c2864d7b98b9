/*
 * Each public method serializes a typed request DTO to JSON and passes it to the shared API's
 * HandleRequestAsync under the service name "ResourcesApi" and a lower-camel method name. The
 * shared code reports back only through three callbacks built for that call: one for registration,
 * one carrying the response JSON and one for cancellation. Those callbacks complete two
 * TaskCompletionSource objects, and their tasks are bundled into a PendingRequest for the test to
 * await. The harness keeps no per-request state, since every method builds its own completion
 * sources. Only the two injected fields are shared between calls.
 */
using System;
using System.Threading.Tasks;
using Torbevex.ResourcesApi.v1;
using Facility.Core;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Provides a JSON-based interface to the ResourcesApi for unit testing purposes.
	/// </summary>
	public sealed class ResourcesApiTestHarness
	{
		/// <summary>
		/// This is the shared API that receives every string-routed request. It is set once in the
		/// constructor and used by all methods.
		/// </summary>
		private readonly SharedXamarinApi m_sharedXamarinApi;
		/// <summary>
		/// This decides how HandleRequestAsync is scheduled. With TaskRunTestExecutor each request
		/// runs through Task.Run, so callbacks may fire on a thread other than the test's.
		/// </summary>
		private readonly ITestExecutor m_testExecutor;

		/// <summary>
		/// Initializes an instance of the <see cref="ResourcesApiTestHarness"/> with injected testing components.
		/// </summary>
		/// <param name="sharedXamarinApi">The shared api to expose to the unit tests.</param>
		/// <param name="testExecutor">The executor running the async tests/shared api handling.</param>
		public ResourcesApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			// Both dependencies are checked up front, so a missing one fails at construction.
			// Otherwise it would fail later inside a task that the request methods never await.
			if (sharedXamarinApi == null)
			{
				throw new ArgumentNullException(nameof(sharedXamarinApi));
			}

			if (testExecutor == null)
			{
				throw new ArgumentNullException(nameof(testExecutor));
			}

			// The fields are readonly, so this pair is fixed for the life of the harness.
			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.GetMilestonesInRangeAsync(GetMilestonesInRangeRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<GetMilestonesInRangeResponseDto>> GetMilestonesInRangeAsync(GetMilestonesInRangeRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<GetMilestonesInRangeResponseDto>>();
			// This is kept apart from response so a test can tell a request that the shared code
			// has registered from one that has finished.
			var registered = new TaskCompletionSource<bool>();
			// TrySetCanceled is used on both sources because either may already be complete. If
			// onRegistered ran first, registered stays true and only response is cancelled. If
			// cancellation comes before registration, both tasks end cancelled.
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			// SetResult, unlike TrySetResult, throws InvalidOperationException if registered is
			// already complete. The shared code must therefore call this at most once, and not
			// after onCancelled.
			Action onRegistered = () => registered.SetResult(true);
			// Whatever the JSON encodes becomes the task's result, whether a success value or an
			// error inside the ServiceResult. If FromJson throws, SetResult is never reached, the
			// exception goes to whoever invoked the callback, and response stays pending.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetMilestonesInRangeResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "getMilestonesInRange", requestJson, onRegistered, onSuccess, onCancelled));
			// The constructor takes the response task first, then the registration task. The
			// executor's returned task is not awaited, so this returns while the request may still
			// be running.
			return new PendingRequest<ServiceResult<GetMilestonesInRangeResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.GetMilestonesAtOffsetAsync(GetMilestonesAtOffsetRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<GetMilestonesAtOffsetResponseDto>> GetMilestonesAtOffsetAsync(GetMilestonesAtOffsetRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<GetMilestonesAtOffsetResponseDto>>();
			// As in GetMilestonesInRangeAsync, each call gets its own completion sources, so
			// concurrent requests cannot complete each other's tasks.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			// Nothing here touches response. A request that registers but never succeeds or is
			// cancelled leaves the response task pending forever.
			Action onRegistered = () => registered.SetResult(true);
			// onSuccess never sets registered. If the shared code answers without calling
			// onRegistered, the response task completes while the registration task stays pending.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetMilestonesAtOffsetResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "getMilestonesAtOffset", requestJson, onRegistered, onSuccess, onCancelled));
			// A test that needs the result awaits the response task of this PendingRequest.
			// Awaiting only the registration task says nothing about completion.
			return new PendingRequest<ServiceResult<GetMilestonesAtOffsetResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.GetIntersectingMilestonesForReferenceAsync(GetIntersectingMilestonesForReferenceRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<GetIntersectingMilestonesForReferenceResponseDto>> GetIntersectingMilestonesForReferenceAsync(GetIntersectingMilestonesForReferenceRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<GetIntersectingMilestonesForReferenceResponseDto>>();
			// Registration and response are completed independently, so a test cannot infer from
			// either task alone how far the shared code got.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			// The generic type here must match what the shared code writes for
			// "getIntersectingMilestonesForReference". A mismatch shows up only at deserialization
			// time, not at compile time.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetIntersectingMilestonesForReferenceResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "getIntersectingMilestonesForReference", requestJson, onRegistered, onSuccess, onCancelled));
			return new PendingRequest<ServiceResult<GetIntersectingMilestonesForReferenceResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.LoadTextRangeAsync(LoadTextRangeRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<LoadTextRangeResponseDto>> LoadTextRangeAsync(LoadTextRangeRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<LoadTextRangeResponseDto>>();
			// This follows the same per-call pattern as the other methods. Only the DTO types and
			// the method string passed to HandleRequestAsync differ.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			// The method string and response DTO are paired by hand in each method. Adding a new
			// endpoint means copying both together with matching spelling.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<LoadTextRangeResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "loadTextRange", requestJson, onRegistered, onSuccess, onCancelled));
			return new PendingRequest<ServiceResult<LoadTextRangeResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.LoadResourcePositionAsync(LoadResourcePositionRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<LoadResourcePositionResponseDto>> LoadResourcePositionAsync(LoadResourcePositionRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<LoadResourcePositionResponseDto>>();
			// This is a fresh completion source per call. Reusing one across requests would make
			// the second SetResult throw.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			// If the shared code signals registration twice, the second SetResult throws inside
			// the shared code's call to this callback.
			Action onRegistered = () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<LoadResourcePositionResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "loadResourcePosition", requestJson, onRegistered, onSuccess, onCancelled));
			return new PendingRequest<ServiceResult<LoadResourcePositionResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.GetRichTextForTextRangeAsync(GetRichTextForTextRangeRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<GetRichTextForTextRangeResponseDto>> GetRichTextForTextRangeAsync(GetRichTextForTextRangeRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<GetRichTextForTextRangeResponseDto>>();
			// This mirrors the other methods. The registration task completes with true, and its
			// value carries no other information.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			// Rich-text responses are deserialized whole into ServiceResult before the task
			// completes, so a large payload is parsed on the thread that invoked onSuccess.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetRichTextForTextRangeResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "getRichTextForTextRange", requestJson, onRegistered, onSuccess, onCancelled));
			return new PendingRequest<ServiceResult<GetRichTextForTextRangeResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.GetInputAnchorPreviewAsync(GetInputAnchorPreviewRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<GetInputAnchorPreviewResponseDto>> GetInputAnchorPreviewAsync(GetInputAnchorPreviewRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<GetInputAnchorPreviewResponseDto>>();
			// This follows the same per-call pattern, keeping this request's tasks isolated from
			// other in-flight calls.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetInputAnchorPreviewResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "getInputAnchorPreview", requestJson, onRegistered, onSuccess, onCancelled));
			return new PendingRequest<ServiceResult<GetInputAnchorPreviewResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.GetPlainTextForTextRangeAsync(GetPlainTextForTextRangeRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<GetPlainTextForTextRangeResponseDto>> GetPlainTextForTextRangeAsync(GetPlainTextForTextRangeRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<GetPlainTextForTextRangeResponseDto>>();
			// This follows the same per-call pattern, including the pairing of response and
			// registration tasks.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			// The JSON is parsed as GetPlainTextForTextRangeResponseDto. The same source string
			// would fail or lose fields if parsed with the rich-text DTO.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetPlainTextForTextRangeResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "getPlainTextForTextRange", requestJson, onRegistered, onSuccess, onCancelled));
			return new PendingRequest<ServiceResult<GetPlainTextForTextRangeResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.RichTextToPlainTextAsync(RichTextToPlainTextRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<RichTextToPlainTextResponseDto>> RichTextToPlainTextAsync(RichTextToPlainTextRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<RichTextToPlainTextResponseDto>>();
			// Each call gets its own registration source; it is shared with no other method.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<RichTextToPlainTextResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "richTextToPlainText", requestJson, onRegistered, onSuccess, onCancelled));
			// The caller owns the returned tasks. Nothing in the harness observes them after this
			// point.
			return new PendingRequest<ServiceResult<RichTextToPlainTextResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="ResourcesApiAsync.CheckLicensesAsync(CheckLicensesRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<CheckLicensesResponseDto>> CheckLicensesAsync(CheckLicensesRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<CheckLicensesResponseDto>>();
			// The pattern here matches every other request method in the class.
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			// Once onCancelled has run, a later onSuccess call makes SetResult throw. The shared
			// code must invoke only one of the two.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<CheckLicensesResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("ResourcesApi", "checkLicenses", requestJson, onRegistered, onSuccess, onCancelled));
			// Both tasks are handed back unawaited. Cancellation surfaces as a cancelled response
			// task rather than as a ServiceResult.
			return new PendingRequest<ServiceResult<CheckLicensesResponseDto>>(response.Task, registered.Task);
		}
	}
}
