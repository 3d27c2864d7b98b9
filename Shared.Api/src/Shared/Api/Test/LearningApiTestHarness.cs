/*
 * Exposes each LearningApi operation as a typed call that serializes its request DTO to JSON and
 * hands the API name, operation name and JSON to the shared API object through the test executor.
 * The callback-based reply is turned into tasks. Every method builds two completion sources: one
 * finished when the handler reports registration, and one finished with the deserialized
 * ServiceResult on success. On cancellation both are cancelled together. The two readonly fields
 * are set once in the constructor and shared by all calls, and the methods keep no other state, so
 * each call stands on its own.
 */
using System;
using System.Threading.Tasks;
using Torbevex.LearningApi.v1;
using Facility.Core;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
    /// <summary>
    /// Thread-safe wrapper around <see cref="SharedXamarinApi"/>.
    /// </summary>
    public sealed class LearningApiTestHarness
    {
        /// <summary>
        /// Receives every request; the operation is chosen by the two name strings passed alongside
        /// the JSON, not by the DTO type.
        /// </summary>
        private readonly SharedXamarinApi m_sharedXamarinApi;
        /// <summary>
        /// The harness never calls the shared API directly; each HandleRequestAsync call is wrapped
        /// in a delegate and passed to Run.
        /// </summary>
        private readonly ITestExecutor m_testExecutor;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LearningApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
        {	
            // A null dependency is rejected at construction, so it fails here rather than later
            // inside an executor delegate or callback.
            if (sharedXamarinApi == null)
                throw new ArgumentNullException("sharedXamarinApi");

            if (testExecutor == null)
                throw new ArgumentNullException("testExecutor");
			
		    m_sharedXamarinApi = sharedXamarinApi;
		    m_testExecutor = testExecutor;
        }
		
        public PendingRequest<ServiceResult<UpdateTemplatesResponseDto>> UpdateTemplatesAsync(UpdateTemplatesRequestDto request)
        {
            // Serialization happens synchronously before dispatch, so a serialization exception
            // propagates from this method and nothing is sent.
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<UpdateTemplatesResponseDto>>();
            // A separate source for registration lets a caller wait until the handler has accepted
            // the request, independently of the reply; when it completes normally its value is
            // true.
            var registered = new TaskCompletionSource<bool>();

            // TrySetCanceled is used on both sources because either may already be complete, for
            // example registered after onRegistered ran; SetCanceled would throw in that case.
            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            // SetResult throws InvalidOperationException if the source is already complete, so
            // this callback may run at most once and not after onCancelled.
            Action onRegistered = () => registered.SetResult(true);

            // The reply arrives as JSON text and is deserialized inside the callback; if FromJson
            // throws, the exception goes to whoever invoked onSuccess and the response task is
            // left uncompleted.
            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<UpdateTemplatesResponseDto>>(json));

            // The strings "LearningApi" and "updateTemplates" address the target operation; the
            // three callbacks are the only route by which results reach the returned tasks.
            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "updateTemplates", requestJson, onRegistered, onSuccess, onCancelled));

            // The tasks complete only through the callbacks above, so they may still be pending
            // when this returns.
            return new PendingRequest<ServiceResult<UpdateTemplatesResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge as UpdateTemplatesAsync, sending "deletePlan" and decoding the reply as
        /// ServiceResult&lt;DeletePlanResponseDto&gt;.
        /// </summary>
        public PendingRequest<ServiceResult<DeletePlanResponseDto>> DeletePlanAsync(DeletePlanRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<DeletePlanResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<DeletePlanResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "deletePlan", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<DeletePlanResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "getOverviewPlanInfos"; the reply JSON must match
        /// GetOverviewPlanInfosResponseDto.
        /// </summary>
        public PendingRequest<ServiceResult<GetOverviewPlanInfosResponseDto>> GetOverviewPlanInfosAsync(GetOverviewPlanInfosRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<GetOverviewPlanInfosResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<GetOverviewPlanInfosResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "getOverviewPlanInfos", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<GetOverviewPlanInfosResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "getPlanData", with the reply decoded into
        /// GetPlanDataResponseDto.
        /// </summary>
        public PendingRequest<ServiceResult<GetPlanDataResponseDto>> GetPlanDataAsync(GetPlanDataRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<GetPlanDataResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<GetPlanDataResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "getPlanData", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<GetPlanDataResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "getTemplateData"; cancellation still cancels both tasks.
        /// </summary>
        public PendingRequest<ServiceResult<GetTemplateDataResponseDto>> GetTemplateDataAsync(GetTemplateDataRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<GetTemplateDataResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<GetTemplateDataResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "getTemplateData", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<GetTemplateDataResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "createPlan"; the registration task can complete before the
        /// created-plan reply arrives.
        /// </summary>
        public PendingRequest<ServiceResult<CreatePlanResponseDto>> CreatePlanAsync(CreatePlanRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<CreatePlanResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<CreatePlanResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "createPlan", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<CreatePlanResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "savePlanProgress", with the reply decoded into
        /// SavePlanProgressResponseDto.
        /// </summary>
        public PendingRequest<ServiceResult<SavePlanProgressResponseDto>> SavePlanProgressAsync(SavePlanProgressRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<SavePlanProgressResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<SavePlanProgressResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "savePlanProgress", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<SavePlanProgressResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "canMergeTemplates"; the answer comes back inside the
        /// ServiceResult, not as a bool task.
        /// </summary>
        public PendingRequest<ServiceResult<CanMergeTemplatesResponseDto>> CanMergeTemplatesAsync(CanMergeTemplatesRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<CanMergeTemplatesResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<CanMergeTemplatesResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "canMergeTemplates", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<CanMergeTemplatesResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "createMergedPlan", with the reply decoded into
        /// CreateMergedPlanResponseDto.
        /// </summary>
        public PendingRequest<ServiceResult<CreateMergedPlanResponseDto>> CreateMergedPlanAsync(CreateMergedPlanRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<CreateMergedPlanResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<CreateMergedPlanResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "createMergedPlan", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<CreateMergedPlanResponseDto>>(response.Task, registered.Task);
		}
		
        /// <summary>
        /// Same bridge, addressed as "upgradePlan"; as in every method here, each callback
        /// completes its source at most once.
        /// </summary>
        public PendingRequest<ServiceResult<UpgradePlanResponseDto>> UpgradePlanAsync(UpgradePlanRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<UpgradePlanResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<UpgradePlanResponseDto>>(json));

            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "LearningApi", "upgradePlan", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<UpgradePlanResponseDto>>(response.Task, registered.Task);
		}
	}
}
