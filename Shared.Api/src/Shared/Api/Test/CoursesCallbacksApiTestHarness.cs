/*
 * Test wrapper for CoursesCallbacksApi operations. Each one is sent to
 * SharedXamarinApi.HandleRequestAsync through the ITestExecutor, under the service name
 * "CoursesCallbacksApi" and a camelCase operation name. Methods that take a request DTO send it as
 * JSON, while NoteAnchorsUpgradedAsync takes none and sends null. Every method returns a
 * PendingRequest that pairs a registration task with a response task. onRegistered completes the
 * first, onSuccess completes the second, and onCancelled cancels both.
 */
using System;
using System.Threading.Tasks;
using Torbevex.CoursesCallbacksApi.v1;
using Shared.Api;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Provides direct access to CoursesCallbacksApi methods in SharedXamarinApi.
	/// </summary>
	public sealed class CoursesCallbacksApiTestHarness
	{
		/// <summary>
		/// Null dependencies are rejected at construction, so the request methods can use the
		/// fields without checks.
		/// </summary>
		public CoursesCallbacksApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			if (sharedXamarinApi == null)
				throw new ArgumentNullException("sharedXamarinApi");
			if (testExecutor == null)
				throw new ArgumentNullException("testExecutor");

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		public PendingRequest<Facility.Core.ServiceResult<SyncClientStatusChangedResponseDto>> SyncClientStatusChangedAsync(SyncClientStatusChangedRequestDto request)
		{
			// The request is serialized before any callback is built, so if JsonUtility.ToJson
			// throws, the exception leaves this method before anything is handed to the executor.
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<SyncClientStatusChangedResponseDto>>();

			// Kept separate from the response so a test can observe registration before the
			// operation's result arrives.
			var registered = new TaskCompletionSource<bool>();

			// Cancels both tasks together. TrySetCanceled does nothing to a task that has already
			// completed, so onRegistered followed by onCancelled leaves registered true and
			// cancels the response task.
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			// SetResult throws if the response task was already set or cancelled, so onSuccess
			// must fire at most once and never after onCancelled.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<SyncClientStatusChangedResponseDto>>(json));

			// The handler reports back only through the three callbacks; this method returns
			// nothing from the call itself.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesCallbacksApi", "syncClientStatusChanged", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<SyncClientStatusChangedResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<Facility.Core.ServiceResult<OverviewPlanInfosChangedResponseDto>> OverviewPlanInfosChangedAsync(OverviewPlanInfosChangedRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<OverviewPlanInfosChangedResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<OverviewPlanInfosChangedResponseDto>>(json));

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesCallbacksApi", "overviewPlanInfosChanged", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<OverviewPlanInfosChangedResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<Facility.Core.ServiceResult<NoteAnchorsUpgradedResponseDto>> NoteAnchorsUpgradedAsync()
		{
			// This operation has no request DTO, so null is passed as the JSON.
			string requestJson = null;
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<NoteAnchorsUpgradedResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<NoteAnchorsUpgradedResponseDto>>(json));

			// Uses the same callback wiring as the other methods; only the operation name and the
			// result type differ.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesCallbacksApi", "noteAnchorsUpgraded", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<NoteAnchorsUpgradedResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<Facility.Core.ServiceResult<GetPathForResourceResponseDto>> GetPathForResourceAsync(GetPathForResourceRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<GetPathForResourceResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<GetPathForResourceResponseDto>>(json));

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesCallbacksApi", "getPathForResource", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<GetPathForResourceResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<Facility.Core.ServiceResult<UnauthorizedResponseDto>> UnauthorizedAsync(UnauthorizedRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<UnauthorizedResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<UnauthorizedResponseDto>>(json));

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesCallbacksApi", "unauthorized", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<UnauthorizedResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Assigned only in the constructor and shared by every request method.
		/// </summary>
		readonly SharedXamarinApi m_sharedXamarinApi;
		readonly ITestExecutor m_testExecutor;
	}
}
