/*
 * Test wrapper that sends CoursesAppApi requests as JSON through
 * SharedXamarinApi.HandleRequestAsync and turns its callbacks back into tasks. Each method
 * serializes its request DTO and builds one task for registration and one for the response. It
 * wires three callbacks that complete those tasks, then hands the call to the ITestExecutor. The
 * caller awaits both tasks through the returned PendingRequest.
 */
using System;
using System.Threading.Tasks;
using Torbevex.CoursesAppApi.v1;
using Shared.Api;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Provides direct access to CoursesAppApi methods in SharedXamarinApi.
	/// </summary>
	public sealed class CoursesAppApiTestHarness
	{
		/// <summary>
		/// Both dependencies are required, so a null argument fails here rather than at the first
		/// request.
		/// </summary>
		public CoursesAppApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			if (sharedXamarinApi == null)
				throw new ArgumentNullException("sharedXamarinApi");
			if (testExecutor == null)
				throw new ArgumentNullException("testExecutor");

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		public PendingRequest<Facility.Core.ServiceResult<InitializeUserResponseDto>> InitializeUserAsync(InitializeUserRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<InitializeUserResponseDto>>();

			// Completes when the handler signals that it has registered the request, which is
			// separate from when the response arrives.
			var registered = new TaskCompletionSource<bool>();

			// TrySetCanceled ignores a task that is already finished instead of throwing. Both
			// tasks are cancelled so that anything awaiting either one is released.
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			// SetResult throws if the task is already completed, so the handler must call
			// onRegistered at most once and never after onCancelled.
			Action onRegistered = () => registered.SetResult(true);

			// The JSON is parsed as a ServiceResult wrapping the response DTO. An exception from
			// FromJson is raised in the code that invokes onSuccess, and the response task stays
			// pending.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<InitializeUserResponseDto>>(json));

			// The operation name is the camelCase form of this method's name. The handler reports
			// back only through the three callbacks.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesAppApi", "initializeUser", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<InitializeUserResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<Facility.Core.ServiceResult<CrashInManagedCodeResponseDto>> CrashInManagedCodeAsync(CrashInManagedCodeRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<CrashInManagedCodeResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<CrashInManagedCodeResponseDto>>(json));

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesAppApi", "crashInManagedCode", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<CrashInManagedCodeResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<Facility.Core.ServiceResult<CrashInNativeCodeResponseDto>> CrashInNativeCodeAsync(CrashInNativeCodeRequestDto request)
		{
			var requestJson = JsonUtility.ToJson(request);
			var response = new TaskCompletionSource<Facility.Core.ServiceResult<CrashInNativeCodeResponseDto>>();

			var registered = new TaskCompletionSource<bool>();

			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () => registered.SetResult(true);

			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<Facility.Core.ServiceResult<CrashInNativeCodeResponseDto>>(json));

			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("CoursesAppApi", "crashInNativeCode", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<Facility.Core.ServiceResult<CrashInNativeCodeResponseDto>>(response.Task, registered.Task);
		}

		readonly SharedXamarinApi m_sharedXamarinApi;
		readonly ITestExecutor m_testExecutor;
	}
}
