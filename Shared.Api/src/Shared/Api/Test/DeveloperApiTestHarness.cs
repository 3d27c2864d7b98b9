#nullable enable
using System;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.DeveloperApi.v1;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Test-side wrapper for DeveloperApi calls, using the same register, answer or cancel pattern
	/// as the DataTypesApi harness.
	/// </summary>
	public sealed class DeveloperApiTestHarness
	{
		public DeveloperApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			if (sharedXamarinApi == null)
				throw new ArgumentNullException(nameof(sharedXamarinApi));
			if (testExecutor == null)
				throw new ArgumentNullException(nameof(testExecutor));

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		public PendingRequest<ServiceResult<DelayResponseDto>> DelayAsync(DelayRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<DelayResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
			var registered = new TaskCompletionSource<bool>();

			// Completes both tasks as cancelled; TrySetCanceled ignores tasks that are already
			// finished.
			Action onCancelled = () =>
			{
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			Action onRegistered = () =>
			{
				// Throws if called twice or after cancellation, because SetResult needs an
				// incomplete task.
				registered.SetResult(true);
			};

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<DelayResponseDto>>(json));
			};

			// The "DeveloperApi" and "delay" strings must match the native handler exactly.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DeveloperApi", "delay", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<DelayResponseDto>>(response.Task, registered.Task);
		}

		readonly SharedXamarinApi m_sharedXamarinApi;
		readonly ITestExecutor m_testExecutor;
	}
}
