using System;
using System.Threading.Tasks;
using Torbevex.PreferencesApi.v1;
using Facility.Core;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Provides a JSON-based interface to the PreferencesApi for unit testing purposes.
	/// </summary>
	public sealed class PreferencesApiTestHarness
	{
		/// <summary>
		/// The harness never owns or disposes the shared api; it only forwards JSON requests to it.
		/// </summary>
		private readonly SharedXamarinApi m_sharedXamarinApi;
		private readonly ITestExecutor m_testExecutor;

		/// <summary>
		/// Initializes an instance of the <see cref="PreferencesApiTestHarness"/> with injected testing components.
		/// </summary>
		/// <param name="sharedXamarinApi">The shared api to expose to the unit tests.</param>
		/// <param name="testExecutor">The executor running the async tests/shared api handling.</param>
		public PreferencesApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			// Both dependencies are checked before any field is set, so a failed construction
			// leaves no partial harness.
			if (sharedXamarinApi == null)
			{
				throw new ArgumentNullException(nameof(sharedXamarinApi));
			}

			if (testExecutor == null)
			{
				throw new ArgumentNullException(nameof(testExecutor));
			}

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		/// <summary>
		/// Calls <see cref="PreferencesApiAsync.GetResourceToggleStatesAsync(GetResourceToggleStatesRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<GetResourceToggleStatesResponseDto>> GetResourceToggleStatesAsync(GetResourceToggleStatesRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<GetResourceToggleStatesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			// Cancellation uses TrySetCanceled so it never throws if either task has already
			// finished, for example when cancel arrives after registration.
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			// SetResult throws if registration is signalled twice or after cancellation, so the
			// shared code must call this at most once and before any cancel.
			Action onRegistered = () => registered.SetResult(true);
			// The response JSON must deserialize as a ServiceResult of the response DTO; a second
			// success or a success after cancel throws from SetResult.
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<GetResourceToggleStatesResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("PreferencesApi", "getResourceToggleStates", requestJson, onRegistered, onSuccess, onCancelled));
			// The returned tasks are not awaited here, so a test can check registration before the
			// response arrives, or see cancellation on both.
			return new PendingRequest<ServiceResult<GetResourceToggleStatesResponseDto>>(response.Task, registered.Task);
		}

		/// <summary>
		/// Calls <see cref="PreferencesApiAsync.SetResourceToggleStatesAsync(SetResourceToggleStatesRequestDto)"/>.
		/// </summary>
		public PendingRequest<ServiceResult<SetResourceToggleStatesResponseDto>> SetResourceToggleStatesAsync(SetResourceToggleStatesRequestDto request)
		{
			// Serialize the request
			var requestJson = JsonUtility.ToJson(request);

			// Create test-specific callbacks
			var response = new TaskCompletionSource<ServiceResult<SetResourceToggleStatesResponseDto>>();
			var registered = new TaskCompletionSource<bool>();
			Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };
			Action onRegistered = () => registered.SetResult(true);
			Action<string> onSuccess = (json) => response.SetResult(JsonUtility.FromJson<ServiceResult<SetResourceToggleStatesResponseDto>>(json));

			// Delegate out to the shared code
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("PreferencesApi", "setResourceToggleStates", requestJson, onRegistered, onSuccess, onCancelled));
			return new PendingRequest<ServiceResult<SetResourceToggleStatesResponseDto>>(response.Task, registered.Task);
		}
	}
}
