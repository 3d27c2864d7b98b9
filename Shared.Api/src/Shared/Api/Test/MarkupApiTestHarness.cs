/*
 * Wraps the single MarkupApi operation in the same JSON-and-callback bridge as the other
 * harnesses. The request DTO is serialized and dispatched through the test executor to the shared
 * API. The reply surfaces through two tasks, one for registration and one for the deserialized
 * result.
 */
using System;
using System.Threading.Tasks;
using Torbevex.MarkupApi.v1;
using Facility.Core;
using Libronix.Utility.Json;

namespace Shared.Api.Test
{
    /// <summary>
    /// Thread-safe wrapper around <see cref="SharedXamarinApi"/>.
    /// </summary>
    public sealed class MarkupApiTestHarness
    {
        private readonly SharedXamarinApi m_sharedXamarinApi;
        private readonly ITestExecutor m_testExecutor;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MarkupApiTestHarness(SharedXamarinApi sharedXamarinApi, ITestExecutor testExecutor)
        {	
            // Both dependencies are required; a null argument throws before any field is assigned.
            if (sharedXamarinApi == null)
                throw new ArgumentNullException("sharedXamarinApi");

            if (testExecutor == null)
                throw new ArgumentNullException("testExecutor");
			
		    m_sharedXamarinApi = sharedXamarinApi;
		    m_testExecutor = testExecutor;
        }
		
        public PendingRequest<ServiceResult<GenerateNotesMarkupResponseDto>> GenerateNotesMarkupAsync(GenerateNotesMarkupRequestDto request)
        {
            string requestJson = JsonUtility.ToJson(request);
            var response = new TaskCompletionSource<ServiceResult<GenerateNotesMarkupResponseDto>>();
            var registered = new TaskCompletionSource<bool>();

            // Cancellation resolves both tasks as cancelled; TrySetCanceled tolerates a
            // registration source that has already completed.
            Action onCancelled = () => { response.TrySetCanceled(); registered.TrySetCanceled(); };

            Action onRegistered = () => registered.SetResult(true);

            Action<string> onSuccess = json => response.SetResult(
                JsonUtility.FromJson<ServiceResult<GenerateNotesMarkupResponseDto>>(json));

            // Dispatch is addressed by the "MarkupApi" and "generateNotesMarkup" strings; results
            // come back only through the three callbacks.
            m_testExecutor.Run(() => m_sharedXamarinApi.HandleRequestAsync(
                "MarkupApi", "generateNotesMarkup", requestJson, onRegistered, onSuccess, onCancelled));

            return new PendingRequest<ServiceResult<GenerateNotesMarkupResponseDto>>(response.Task, registered.Task);
		}
	}
}
