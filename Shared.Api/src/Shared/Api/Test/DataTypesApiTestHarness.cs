#nullable enable
using System;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.DataTypesApi.v1;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
	/// <summary>
	/// Test-side wrapper that sends each DataTypesApi call as JSON to native code and hands back a
	/// pending request; every method follows the same register, answer or cancel pattern.
	/// </summary>
	public sealed class DataTypesApiTestHarness
	{
		/// <summary>
		/// Both dependencies are required; a null argument throws here rather than failing later
		/// inside a request.
		/// </summary>
		public DataTypesApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
		{
			if (sharedXamarinApi == null)
				throw new ArgumentNullException(nameof(sharedXamarinApi));
			if (testExecutor == null)
				throw new ArgumentNullException(nameof(testExecutor));

			m_sharedXamarinApi = sharedXamarinApi;
			m_testExecutor = testExecutor;
		}

		public PendingRequest<ServiceResult<GetDataTypeResponseDto>> GetDataTypeAsync(GetDataTypeRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<GetDataTypeResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
			var registered = new TaskCompletionSource<bool>();

			// Cancellation ends both tasks, so a caller awaiting registration is released even if
			// registration never happened.
			Action onCancelled = () =>
			{
				// TrySetCanceled is used because the task may already hold a result; a second
				// completion is then ignored instead of throwing.
				response.TrySetCanceled();
				registered.TrySetCanceled();
			};

			// SetResult throws if the task is already completed, so this must run at most once and
			// never after cancellation.
			Action onRegistered = () =>
			{
				registered.SetResult(true);
			};

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				// If deserialization throws, the response task stays incomplete, and SetResult
				// after a cancellation throws as well.
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetDataTypeResponseDto>>(json));
			};

			// The request JSON is built before this call, so serialization errors surface
			// synchronously to the caller, not on the executor.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "getDataType", requestJson, onRegistered, onSuccess, onCancelled));

			// The returned tasks are created before Run, so callbacks that fire early still
			// complete the tasks the caller receives.
			return new PendingRequest<ServiceResult<GetDataTypeResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<GetDataTypeBatchResponseDto>> GetDataTypeBatchAsync(GetDataTypeBatchRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<GetDataTypeBatchResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetDataTypeBatchResponseDto>>(json));
			};

			// The method name string must match the native handler exactly; it is not checked
			// against the DTO type.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "getDataTypeBatch", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetDataTypeBatchResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<GetReferenceResponseDto>> GetReferenceAsync(GetReferenceRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<GetReferenceResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetReferenceResponseDto>>(json));
			};

			// The same response and registration rules apply here as in GetDataTypeAsync.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "getReference", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetReferenceResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<GetReferenceBatchResponseDto>> GetReferenceBatchAsync(GetReferenceBatchRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<GetReferenceBatchResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetReferenceBatchResponseDto>>(json));
			};

			// The same response and registration rules apply here as in GetDataTypeAsync.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "getReferenceBatch", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetReferenceBatchResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<CompareReferencesResponseDto>> CompareReferencesAsync(CompareReferencesRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<CompareReferencesResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<CompareReferencesResponseDto>>(json));
			};

			// The same response and registration rules apply here as in GetDataTypeAsync.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "compareReferences", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<CompareReferencesResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<ConvertReferencesResponseDto>> ConvertReferencesAsync(ConvertReferencesRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<ConvertReferencesResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<ConvertReferencesResponseDto>>(json));
			};

			// The same response and registration rules apply here as in GetDataTypeAsync.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "convertReferences", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<ConvertReferencesResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<ParseReferencesResponseDto>> ParseReferencesAsync(ParseReferencesRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<ParseReferencesResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<ParseReferencesResponseDto>>(json));
			};

			// The same response and registration rules apply here as in GetDataTypeAsync.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "parseReferences", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<ParseReferencesResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<TransformReferencesResponseDto>> TransformReferencesAsync(TransformReferencesRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<TransformReferencesResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<TransformReferencesResponseDto>>(json));
			};

			// The same response and registration rules apply here as in GetDataTypeAsync.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "transformReferences", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<TransformReferencesResponseDto>>(response.Task, registered.Task);
		}

		public PendingRequest<ServiceResult<GetNearbyBibleReferencesResponseDto>> GetNearbyBibleReferencesAsync(GetNearbyBibleReferencesRequestDto request)
		{
			string requestJson = JsonUtility.ToJson(request);

			// cancelable task that represents a received response
			var response = new TaskCompletionSource<ServiceResult<GetNearbyBibleReferencesResponseDto>>();

			// awaitable task completed on the calling thread when the request has been registered with the native code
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

			// called from arbitrary thread when the response JSON has been received from native code
			Action<string> onSuccess = json =>
			{
				response.SetResult(JsonUtility.FromJson<ServiceResult<GetNearbyBibleReferencesResponseDto>>(json));
			};

			// The same response and registration rules apply here as in GetDataTypeAsync.
			m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync("DataTypesApi", "getNearbyBibleReferences", requestJson, onRegistered, onSuccess, onCancelled));

			return new PendingRequest<ServiceResult<GetNearbyBibleReferencesResponseDto>>(response.Task, registered.Task);
		}

		readonly SharedXamarinApi m_sharedXamarinApi;
		readonly ITestExecutor m_testExecutor;
	}
}
