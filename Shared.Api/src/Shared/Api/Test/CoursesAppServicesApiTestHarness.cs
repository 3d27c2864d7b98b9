/*
 * Test wrapper for CoursesAppServicesApi operations that take no request DTO. Each call passes
 * null JSON to SharedXamarinApi.HandleRequestAsync through the ITestExecutor. It returns a
 * PendingRequest holding a registration task and a response task, and the handler's callbacks
 * complete both.
 */
using System;
using System.Threading.Tasks;
using Torbevex.CoursesAppServicesApi.v1;
using Shared.Api;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Provides direct access to CoursesAppServicesApi methods in SharedXamarinApi.
	/// </summary>
	public sealed class CoursesAppServicesApiTestHarness
	{
		public CoursesAppServicesApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			if (sharedXamarinApi == null)
				throw new ArgumentNullException("sharedXamarinApi");
			if (testExecutor == null)
				throw new ArgumentNullException("testExecutor");

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		public PendingRequest<Facility.Core.ServiceResult<StartSyncResponseDto>> StartSyncAsync()
		{
			// These operations have no request DTO, so null is sent as the request JSON instead of
			// a serialized object.
			string requestJson = null;
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<StartSyncResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			// Cancellation ends both tasks as cancelled. The Try form tolerates either task
			// already being finished, so a cancel that comes after registration still cancels the
			// response.
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			// SetResult throws if the response task is already completed or cancelled, so
			// onSuccess must run at most once and never after onCancelled.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<StartSyncResponseDto>>(json));

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesAppServicesApi", "startSync", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<StartSyncResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<Facility.Core.ServiceResult<UpdateNoteAnchorsResponseDto>> UpdateNoteAnchorsAsync()
		{
			string requestJson = null;
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<UpdateNoteAnchorsResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<UpdateNoteAnchorsResponseDto>>(json));

			// Follows the same flow as StartSyncAsync; only the operation name and the response
			// type differ.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesAppServicesApi", "updateNoteAnchors", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<UpdateNoteAnchorsResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Set once in the constructor and never null afterwards; every method uses the same pair.
		/// </summary>
		readonly SharedXamarinApi m_sharedXamarinApi;
		readonly ITestExecutor m_testExecutor;
	}
}
