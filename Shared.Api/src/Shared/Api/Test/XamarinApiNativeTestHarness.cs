/*
 * Wraps each operation of the "XamarinApiNative" service as a typed call for tests. Each public
 * method serializes its request DTO to JSON and creates two TaskCompletionSources, one for the
 * response and one for registration. It hands the service name, a camelCase operation name and
 * three callbacks to SharedXamarinApi.HandleRequestAsync, running that call through the
 * ITestExecutor. It returns a PendingRequest built from the two tasks, which the callbacks later
 * complete or cancel. The two readonly fields set in the constructor are the only state the calls
 * share, so each call's tasks are independent.
 */
namespace Shared.Api.Test
{
	using System;
	using System.Threading.Tasks;
	using Torbevex.XamarinApiNative.v1;
	using Facility.Core;
	using Libronix.Utility.Json;

	/// <summary>
	/// Provides testing logic for XamarinApiNative services.
	/// </summary>
	public sealed class XamarinApiNativeTestHarness
	{
		/// <summary>
		/// Both collaborators are required, and the harness keeps them for its whole lifetime,
		/// since every request method uses both.
		/// </summary>
		public XamarinApiNativeTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			// Checks fail fast here, so a null collaborator shows up at construction rather than
			// as a NullReferenceException inside a lambda passed to the executor.
			if (sharedXamarinApi == null)
				throw new ArgumentNullException("sharedXamarinApi");
			if (testExecutor == null)
				throw new ArgumentNullException("testExecutor");

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		/// <summary>
		/// Sets the pattern that every request method below repeats with different DTO types and
		/// operation names. The JSON payload, callbacks and completion sources are all built before
		/// the executor runs anything. The caller gets back two tasks: one for registration and one
		/// for the final response.
		/// </summary>
		public PendingRequest<ServiceResult<GetMilestoneIndexConnectionStringResponseDto>> GetMilestoneIndexConnectionStringAsync(GetMilestoneIndexConnectionStringRequestDto request)
		{
			// Serialization runs eagerly on the caller's thread, so a DTO that fails to serialize
			// throws from this method before anything reaches the executor.
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetMilestoneIndexConnectionStringResponseDto>>();
			// The registration task is only ever completed with true or cancelled, never with
			// false, so awaiting it tells the caller whether registration happened before
			// cancellation.
			var registered = new TaskCompletionSource<bool>();

			// TrySetCanceled returns false instead of throwing when a task has already finished.
			// This callback can therefore run after success or registration, or more than once,
			// and only cancels whichever tasks are still pending.
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			// SetResult throws InvalidOperationException if the task has already finished. This
			// callback must therefore run at most once, and before any onCancelled call.
			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			// If FromJson throws, the exception escapes to whoever invoked the callback, and
			// response is left pending rather than faulted. SetResult also throws if onCancelled
			// already ran.
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetMilestoneIndexConnectionStringResponseDto>>(json));
			};

			// The lambda closes over requestJson and the three callbacks. Whether
			// HandleRequestAsync runs inline or later is up to the executor, and the completion
			// sources behave the same either way.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getMilestoneIndexConnectionString", requestJson, onRegistered, onSuccess, onCancelled));

			// The PendingRequest wraps tasks that may already be complete if the executor ran the
			// handler synchronously and it called back before Run returned.
			return new PendingRequest<ServiceResult<GetMilestoneIndexConnectionStringResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Trace: the request becomes JSON, and "XamarinApiNative" with "getResourceDriverVersion"
		/// goes to the handler. When onSuccess later receives a JSON string, response.Task
		/// completes with it parsed as ServiceResult of GetResourceDriverVersionResponseDto.
		/// </summary>
		public PendingRequest<ServiceResult<GetResourceDriverVersionResponseDto>> GetResourceDriverVersionAsync(GetResourceDriverVersionRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetResourceDriverVersionResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				// The generic type here must match the operation name passed below, because the
				// JSON from onSuccess is parsed only as this type.
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetResourceDriverVersionResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getResourceDriverVersion", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetResourceDriverVersionResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Each call allocates its own completion sources. Two concurrent calls on one harness
		/// share only m_sharedXamarinApi and m_testExecutor, never each other's tasks.
		/// </summary>
		public PendingRequest<ServiceResult<GetResourceVersionResponseDto>> GetResourceVersionAsync(GetResourceVersionRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetResourceVersionResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				// If success already completed response, this leaves the parsed result intact and
				// still cancels registered if it never fired.
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetResourceVersionResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getResourceVersion", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetResourceVersionResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getResourceId. A caller awaiting response.Task sees one of two outcomes: a
		/// parsed result or a TaskCanceledException. Neither callback faults the task.
		/// </summary>
		public PendingRequest<ServiceResult<GetResourceIdResponseDto>> GetResourceIdAsync(GetResourceIdRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetResourceIdResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				// Cancellation that arrives first makes this SetResult throw, so registration and
				// cancellation callbacks must not race for the same request.
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetResourceIdResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getResourceId", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetResourceIdResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getRichTextForTextRange. The request object is not captured by any lambda,
		/// only its JSON string, so changing the DTO after this call has no effect on what the
		/// handler receives.
		/// </summary>
		public PendingRequest<ServiceResult<GetRichTextForTextRangeResponseDto>> GetRichTextForTextRangeAsync(GetRichTextForTextRangeRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetRichTextForTextRangeResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				// response.Task completes successfully even when the ServiceResult decoded from
				// the JSON carries an error. Callers must inspect the result, not just the task
				// state.
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetRichTextForTextRangeResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getRichTextForTextRange", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetRichTextForTextRangeResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getPlainTextForTextRange. The response type differs from the rich-text
		/// method, so the two operation names must not be swapped.
		/// </summary>
		public PendingRequest<ServiceResult<GetPlainTextForTextRangeResponseDto>> GetPlainTextForTextRangeAsync(GetPlainTextForTextRangeRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetPlainTextForTextRangeResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				// Completing registered does not affect response. A caller can see registration
				// succeed and still have the response cancelled afterwards.
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetPlainTextForTextRangeResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getPlainTextForTextRange", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetPlainTextForTextRangeResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for hasBaggageFile, with HasBaggageFileResponseDto as the parse target for the
		/// success JSON.
		/// </summary>
		public PendingRequest<ServiceResult<HasBaggageFileResponseDto>> HasBaggageFileAsync(HasBaggageFileRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<HasBaggageFileResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				// The TaskCompletionSources use default options. Continuations awaiting
				// response.Task may therefore run synchronously on the thread that invokes
				// onSuccess.
				response.SetResult(JsonUtility.FromJson<ServiceResult<HasBaggageFileResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "hasBaggageFile", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<HasBaggageFileResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for checkLicenses. Like every method here, it does not await anything itself,
		/// so it returns as soon as the executor's Run returns.
		/// </summary>
		public PendingRequest<ServiceResult<CheckLicensesResponseDto>> CheckLicensesAsync(CheckLicensesRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<CheckLicensesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<CheckLicensesResponseDto>>(json));
			};

			// The string "checkLicenses" is the only thing that picks the operation on the handler
			// side. The method name and DTO types play no part in routing.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "checkLicenses", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<CheckLicensesResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getOffsetFromDurablePositionContext, parsing success JSON as
		/// GetOffsetFromDurablePositionContextResponseDto.
		/// </summary>
		public PendingRequest<ServiceResult<GetOffsetFromDurablePositionContextResponseDto>> GetOffsetFromDurablePositionContextAsync(GetOffsetFromDurablePositionContextRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetOffsetFromDurablePositionContextResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				// Cancelling response first means an onSuccess call that arrives afterwards throws
				// from SetResult inside the handler's callback path.
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetOffsetFromDurablePositionContextResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getOffsetFromDurablePositionContext", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetOffsetFromDurablePositionContextResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getAbsoluteOffsetFromArticleAndOffset, with its own request and response
		/// DTO pair.
		/// </summary>
		public PendingRequest<ServiceResult<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>> GetAbsoluteOffsetFromArticleAndOffsetAsync(GetAbsoluteOffsetFromArticleAndOffsetRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getAbsoluteOffsetFromArticleAndOffset", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getArticleOffsetFromAbsoluteCharacter, using the mirror-image DTO pair of
		/// the method above.
		/// </summary>
		public PendingRequest<ServiceResult<GetArticleOffsetFromAbsoluteCharacterResponseDto>> GetArticleOffsetFromAbsoluteCharacterAsync(GetArticleOffsetFromAbsoluteCharacterRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetArticleOffsetFromAbsoluteCharacterResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetArticleOffsetFromAbsoluteCharacterResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getArticleOffsetFromAbsoluteCharacter", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetArticleOffsetFromAbsoluteCharacterResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for articleIdToArticleNumber. Its counterpart below uses the reverse DTO pair
		/// and the operation name articleNumberToArticleId.
		/// </summary>
		public PendingRequest<ServiceResult<ArticleIdToArticleNumberResponseDto>> ArticleIdToArticleNumberAsync(ArticleIdToArticleNumberRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<ArticleIdToArticleNumberResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<ArticleIdToArticleNumberResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "articleIdToArticleNumber", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<ArticleIdToArticleNumberResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for articleNumberToArticleId, parsing success JSON as
		/// ArticleNumberToArticleIdResponseDto.
		/// </summary>
		public PendingRequest<ServiceResult<ArticleNumberToArticleIdResponseDto>> ArticleNumberToArticleIdAsync(ArticleNumberToArticleIdRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<ArticleNumberToArticleIdResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<ArticleNumberToArticleIdResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "articleNumberToArticleId", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<ArticleNumberToArticleIdResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for extractArticleAndOffset.
		/// </summary>
		public PendingRequest<ServiceResult<ExtractArticleAndOffsetResponseDto>> ExtractArticleAndOffsetAsync(ExtractArticleAndOffsetRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<ExtractArticleAndOffsetResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<ExtractArticleAndOffsetResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "extractArticleAndOffset", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<ExtractArticleAndOffsetResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getAbsoluteRangeFromArticle.
		/// </summary>
		public PendingRequest<ServiceResult<GetAbsoluteRangeFromArticleResponseDto>> GetAbsoluteRangeFromArticleAsync(GetAbsoluteRangeFromArticleRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetAbsoluteRangeFromArticleResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetAbsoluteRangeFromArticleResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getAbsoluteRangeFromArticle", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetAbsoluteRangeFromArticleResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for tryExpandToUnit. Whatever the try-style outcome is, it arrives inside the
		/// parsed DTO, not as task cancellation.
		/// </summary>
		public PendingRequest<ServiceResult<TryExpandToUnitResponseDto>> TryExpandToUnitAsync(TryExpandToUnitRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<TryExpandToUnitResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<TryExpandToUnitResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "tryExpandToUnit", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<TryExpandToUnitResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for tryMoveToUnit, with TryMoveToUnitResponseDto as the parse target.
		/// </summary>
		public PendingRequest<ServiceResult<TryMoveToUnitResponseDto>> TryMoveToUnitAsync(TryMoveToUnitRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<TryMoveToUnitResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<TryMoveToUnitResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "tryMoveToUnit", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<TryMoveToUnitResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getExactText.
		/// </summary>
		public PendingRequest<ServiceResult<GetExactTextResponseDto>> GetExactTextAsync(GetExactTextRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetExactTextResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetExactTextResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getExactText", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetExactTextResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Same flow for getDurablePositionContext, the operation whose response type pairs by name
		/// with the request of GetOffsetFromDurablePositionContextAsync.
		/// </summary>
		public PendingRequest<ServiceResult<GetDurablePositionContextResponseDto>> GetDurablePositionContextAsync(GetDurablePositionContextRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetDurablePositionContextResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetDurablePositionContextResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "getDurablePositionContext", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetDurablePositionContextResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// The only method without a request DTO. It passes a null payload string to the handler
		/// for "crashNative", while keeping the same callback and completion-source handling as the
		/// others.
		/// </summary>
		public PendingRequest<ServiceResult<CrashNativeResponseDto>> CrashNativeAsync()
		{
			// Nothing is serialized, so this method cannot throw from JsonUtility.ToJson before
			// reaching the executor.
			string requestJson = null;
			var response = new TaskCompletionSource<ServiceResult<CrashNativeResponseDto>>();
			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<CrashNativeResponseDto>>(json));
			};

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(c_serviceName, "crashNative", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<CrashNativeResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Every method sends this same service name, so all operations in this harness route to a
		/// single service on the SharedXamarinApi side.
		/// </summary>
		const string c_serviceName = "XamarinApiNative";

		/// <summary>
		/// Both fields are readonly and assigned only in the constructor after the null checks, so
		/// the lambdas may use them without further checks.
		/// </summary>
		readonly SharedXamarinApi m_sharedXamarinApi;
		readonly ITestExecutor m_testExecutor;
	}
}
