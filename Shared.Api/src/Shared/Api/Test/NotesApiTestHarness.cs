/*
 * Sends NotesApi operations through a SharedXamarinApi instance for tests, with one public method
 * per operation and the same body in each. A method serializes its request DTO to JSON and creates
 * two completion sources, one for the response and one for registration. It wraps callbacks around
 * those sources, hands the HandleRequestAsync call to the ITestExecutor, and returns a
 * PendingRequest holding both tasks, which the callbacks later complete or cancel. The only shared
 * state is the two readonly references set in the constructor. Each call gets its own completion
 * sources, so calls never share results.
 */
using System;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.v1;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Holds no per-request state: everything a call needs lives in that call's locals and
	/// closures, so each pending request has its own completion sources.
	/// </summary>
	public sealed class NotesApiTestHarness
	{
		/// <summary>
		/// Both dependencies are required; rejecting null here lets the request methods use the
		/// fields without checks.
		/// </summary>
		public NotesApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			if (sharedXamarinApi is null)
				throw new ArgumentNullException(nameof(sharedXamarinApi));
			if (testExecutor is null)
				throw new ArgumentNullException(nameof(testExecutor));

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		/// <summary>
		/// Sends NotesApi's getNotes operation. The methods below repeat this body and differ only
		/// in the DTO types and the operation string, which is the method name without Async in
		/// camelCase, for example GetNotesAsync sends getNotes.
		/// </summary>
		public PendingRequest<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request)
		{
			// Serializing before the executor runs fixes the request's content now, so changing
			// the DTO after this call returns does not change what is sent.
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetNotesResponseDto>>();
			// Kept separate from the response source so a test can observe the registration
			// callback apart from the response.
			var registered = new TaskCompletionSource<bool>();
			// TrySetCanceled leaves an already completed source unchanged, so a late cancel does
			// no harm: if registration has already fired, Registered stays completed with true and
			// only Task becomes canceled.
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			// SetResult, unlike TrySetResult, throws InvalidOperationException if the source is
			// already complete, so this callback must fire at most once and never after
			// onCancelled; for example, a cancel followed by a registration call throws inside
			// whoever invokes this callback.
			Action onRegistered= () => registered.SetResult(true);
			// If FromJson throws, the exception goes to whoever invoked the callback and the
			// response source stays incomplete, so Task never finishes. Only this callback and
			// onCancelled complete the response.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetNotesResponseDto>>(json));
			// The executor receives a function that starts the request and returns its task.
			// Whatever Run returns is not used, so this method does not wait for the request, and
			// callers follow it only through the returned tasks.
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "getNotes", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			// The returned object exposes the same tasks the callbacks complete. Awaiting Task
			// waits for onSuccess or onCancelled, and awaiting Registered waits for onRegistered
			// or onCancelled.
			return new PendingRequest<ServiceResult<GetNotesResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			// Sends findNotes. The completion sources are created without
			// TaskCreationOptions.RunContinuationsAsynchronously, so code awaiting these tasks may
			// resume synchronously inside the callback, on whatever thread invokes it.
			var response = new TaskCompletionSource<ServiceResult<FindNotesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<FindNotesResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "findNotes", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<FindNotesResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends createNotes. The result is a ServiceResult, which can carry either a value or an
		/// error, so a completed Task only means a result arrived; the test still has to check it
		/// for success.
		/// </summary>
		public PendingRequest<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<CreateNotesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<CreateNotesResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "createNotes", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<CreateNotesResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends editNotes. As in every method here, no callback reports an error apart from the
		/// deserialized result, so the only outcomes are a ServiceResult, a cancellation, or a task
		/// that never completes.
		/// </summary>
		public PendingRequest<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<EditNotesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<EditNotesResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "editNotes", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<EditNotesResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends getNotebooks. If onCancelled fires before onRegistered, both Registered and Task
		/// end canceled, and awaiting either throws TaskCanceledException.
		/// </summary>
		public PendingRequest<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetNotebooksResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetNotebooksResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "getNotebooks", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<GetNotebooksResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends findNotebooks. The first argument is the NotesApi constant used by every method in
		/// this class, and the second argument selects the operation.
		/// </summary>
		public PendingRequest<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<FindNotebooksResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<FindNotebooksResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "findNotebooks", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<FindNotebooksResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends createNotebooks, with the same callback and task wiring as createNotes.
		/// </summary>
		public PendingRequest<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<CreateNotebooksResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<CreateNotebooksResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "createNotebooks", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<CreateNotebooksResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends editNotebooks. The closures capture only this call's locals and the readonly
		/// fields, so concurrent calls do not interfere through the harness itself.
		/// </summary>
		public PendingRequest<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<EditNotebooksResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<EditNotebooksResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "editNotebooks", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<EditNotebooksResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends getNotesMarkup. The request is written with JsonUtility.ToJson and the response
		/// read with JsonUtility.FromJson, so both DTO types must round-trip through that utility.
		/// </summary>
		public PendingRequest<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetNotesMarkupResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetNotesMarkupResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "getNotesMarkup", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<GetNotesMarkupResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends getNoteStyleStatuses. The JSON the handler passes to onSuccess must fit
		/// ServiceResult&lt;GetNoteStyleStatusesResponseDto&gt;; otherwise deserialization throws
		/// and the task stays pending.
		/// </summary>
		public PendingRequest<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetNoteStyleStatusesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetNoteStyleStatusesResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "getNoteStyleStatuses", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<GetNoteStyleStatusesResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends changeNoteStyles. A completed Registered does not mean Task will complete, so a
		/// test that awaits only Registered can finish while this request is still outstanding.
		/// </summary>
		public PendingRequest<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<ChangeNoteStylesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<ChangeNoteStylesResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "changeNoteStyles", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<ChangeNoteStylesResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends autocompleteTags. Nothing here applies a timeout, so a test awaiting Task waits
		/// for as long as neither callback fires.
		/// </summary>
		public PendingRequest<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<AutocompleteTagsResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<AutocompleteTagsResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "autocompleteTags", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<AutocompleteTagsResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends getSyncServerInfo. A null request is not rejected here; it is passed to
		/// JsonUtility.ToJson unchanged.
		/// </summary>
		public PendingRequest<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetSyncServerInfoResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetSyncServerInfoResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "getSyncServerInfo", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<GetSyncServerInfoResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends createSyncItems through the same request wiring.
		/// </summary>
		public PendingRequest<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<CreateSyncItemsResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<CreateSyncItemsResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "createSyncItems", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<CreateSyncItemsResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends getSyncItems through the same request wiring.
		/// </summary>
		public PendingRequest<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<GetSyncItemsResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetSyncItemsResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "getSyncItems", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<GetSyncItemsResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends syncUp. This class never awaits the request itself, so a test must await the
		/// returned tasks to order this call against others, for example before sending syncDown.
		/// </summary>
		public PendingRequest<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<SyncUpResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<SyncUpResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "syncUp", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<SyncUpResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Sends syncDown, the last operation this harness exposes.
		/// </summary>
		public PendingRequest<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<ServiceResult<SyncDownResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};
			Action onRegistered= () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<SyncDownResponseDto>>(json));
			m_testExecutor.Run(() =>
			{
				return m_sharedXamarinApi.HandleRequestAsync("NotesApi", "syncDown", requestJson,
					onRegistered, onSuccess, onCancelled);
			});
			return new PendingRequest<ServiceResult<SyncDownResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Set once in the constructor and never null afterward; every request method reads both.
		/// </summary>
		private readonly SharedXamarinApi m_sharedXamarinApi;
		private readonly ITestExecutor m_testExecutor;
	}
}
