/*
 * Forwards calls on the callbacks API to a host-supplied delegate and turns the host's later reply
 * into the task each caller awaits. Each outgoing call reserves a numbered token and a
 * pending-work entry under m_lock, serializes the request and token as JSON, and sends it through
 * m_callback. The host answers by calling ResolveCallbackAsync with that token and a JSON
 * ServiceResult. A pending task ends with that parsed result, or as cancelled when the caller's
 * token fires or the object is disposed. After disposal, new calls fail with InvalidRequest and
 * late replies are ignored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.CoursesCallbacksApi.v1;
using Libronix.Utility.Logging;

namespace Shared.Api
{
	public sealed class CoursesCallbacksApi : ICoursesCallbacksApi, IDisposable
	{
		public CoursesCallbacksApi(Action<XamarinApiCallbackDto> callback)
		{
			m_callback = callback;
			m_pendingWork = new Dictionary<long, IPendingWork>();
			m_token = 0;
		}

		/// <summary>
		/// All five call methods follow this pattern and differ only in the response type and the
		/// method name sent to the host.
		/// </summary>
		public Task<ServiceResult<SyncClientStatusChangedResponseDto>> SyncClientStatusChangedAsync(SyncClientStatusChangedRequestDto request, CancellationToken cancellationToken)
		{
			PendingWork<SyncClientStatusChangedResponseDto> pendingWork;
			lock (m_lock)
			{
				if (m_disposed)
					return Task.FromResult<ServiceResult<SyncClientStatusChangedResponseDto>>(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("CoursesCallbacksApi is disposed")));

				// The entry is registered before the host is told, so a reply that arrives at once
				// still finds its token.
				pendingWork = CreateWork<SyncClientStatusChangedResponseDto>(cancellationToken);
			}

			var changeRequest = new CallbackRequestDto()
			{
				Request = ServiceJsonUtility.ToJson(request),
				Token = pendingWork.Token
			};

			// The host delegate runs outside m_lock. The request JSON is nested as a string inside
			// the CallbackRequestDto, which is itself serialized into the outer DTO.
			m_callback(new XamarinApiCallbackDto() { Api = c_apiName, Method = "syncClientStatusChanged", Request = ServiceJsonUtility.ToJson(changeRequest) });
			return pendingWork.Task;
		}

		public Task<ServiceResult<OverviewPlanInfosChangedResponseDto>> OverviewPlanInfosChangedAsync(OverviewPlanInfosChangedRequestDto request, CancellationToken cancellationToken)
		{
			PendingWork<OverviewPlanInfosChangedResponseDto> pendingWork;
			lock (m_lock)
			{
				if (m_disposed)
					return Task.FromResult<ServiceResult<OverviewPlanInfosChangedResponseDto>>(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("CoursesCallbacksApi is disposed")));

				pendingWork = CreateWork<OverviewPlanInfosChangedResponseDto>(cancellationToken);
			}

			var changeRequest = new CallbackRequestDto()
			{
				Request = ServiceJsonUtility.ToJson(request),
				Token = pendingWork.Token
			};

			m_callback(new XamarinApiCallbackDto() { Api = c_apiName, Method = "overviewPlanInfosChanged", Request = ServiceJsonUtility.ToJson(changeRequest) });
			return pendingWork.Task;
		}

		public Task<ServiceResult<NoteAnchorsUpgradedResponseDto>> NoteAnchorsUpgradedAsync(NoteAnchorsUpgradedRequestDto request, CancellationToken cancellationToken)
		{
			PendingWork<NoteAnchorsUpgradedResponseDto> pendingWork;
			lock (m_lock)
			{
				if (m_disposed)
					return Task.FromResult<ServiceResult<NoteAnchorsUpgradedResponseDto>>(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("CoursesCallbacksApi is disposed")));

				pendingWork = CreateWork<NoteAnchorsUpgradedResponseDto>(cancellationToken);
			}

			var changeRequest = new CallbackRequestDto()
			{
				Request = ServiceJsonUtility.ToJson(request),
				Token = pendingWork.Token
			};

			m_callback(new XamarinApiCallbackDto() { Api = c_apiName, Method = "noteAnchorsUpgraded", Request = ServiceJsonUtility.ToJson(changeRequest) });
			return pendingWork.Task;
		}

		public Task<ServiceResult<GetPathForResourceResponseDto>> GetPathForResourceAsync(GetPathForResourceRequestDto request, CancellationToken cancellationToken)
		{
			PendingWork<GetPathForResourceResponseDto> pendingWork;
			lock (m_lock)
			{
				if (m_disposed)
					return Task.FromResult<ServiceResult<GetPathForResourceResponseDto>>(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("CoursesCallbacksApi is disposed")));

				pendingWork = CreateWork<GetPathForResourceResponseDto>(cancellationToken);
			}

			var changeRequest = new CallbackRequestDto()
			{
				Request = ServiceJsonUtility.ToJson(request),
				Token = pendingWork.Token
			};

			m_callback(new XamarinApiCallbackDto() { Api = c_apiName, Method = "getPathForResource", Request = ServiceJsonUtility.ToJson(changeRequest) });
			return pendingWork.Task;
		}

		public Task<ServiceResult<UnauthorizedResponseDto>> UnauthorizedAsync(UnauthorizedRequestDto request, CancellationToken cancellationToken)
		{
			PendingWork<UnauthorizedResponseDto> pendingWork;
			lock (m_lock)
			{
				if (m_disposed)
					return Task.FromResult<ServiceResult<UnauthorizedResponseDto>>(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("CoursesCallbacksApi is disposed")));

				pendingWork = CreateWork<UnauthorizedResponseDto>(cancellationToken);
			}

			var changeRequest = new CallbackRequestDto()
			{
				Request = ServiceJsonUtility.ToJson(request),
				Token = pendingWork.Token
			};

			m_callback(new XamarinApiCallbackDto() { Api = c_apiName, Method = "unauthorized", Request = ServiceJsonUtility.ToJson(changeRequest) });
			return pendingWork.Task;
		}

		/// <summary>
		/// Completes the pending call for token with result, the JSON form of a ServiceResult of
		/// that call's response type. An unknown or already resolved token does nothing, and so
		/// does any call after Dispose.
		/// </summary>
		public async Task ResolveCallbackAsync(long token, string result)
		{
			IPendingWork work = null;
			lock (m_lock)
			{
				if (m_disposed)
					return;
				if (m_pendingWork.ContainsKey(token))
				{
					work = m_pendingWork[token];
					// Removing the entry makes a second reply for the same token a no-op.
					m_pendingWork.Remove(token);
				}
			}
			// The result is applied outside the lock. If the caller has already cancelled,
			// TrySetResult leaves the cancelled task as it is.
			work?.Action(result);
		}

		public void Dispose()
		{
			lock (m_lock)
			{
				if (m_disposed)
				{
					return;
				}
				m_disposed = true;
				foreach (var work in m_pendingWork.Values)
				{
					// Disposing each entry cancels its task, so callers still waiting see
					// cancellation instead of waiting forever.
					work.Dispose();
				}
			}
		}

		private PendingWork<TResponse> CreateWork<TResponse>(CancellationToken cancellationToken)
		{
			// Tokens are issued under m_lock and incremented before use, so the first call gets 1
			// and the second gets 2.
			m_token++;
			var pendingWork = new PendingWork<TResponse>(m_token, cancellationToken);
			m_pendingWork[m_token] = pendingWork;
			return pendingWork;
		}

		private class PendingWork<TResponse> : IPendingWork
		{
			public PendingWork(long token, CancellationToken cancellationToken)
			{
				var tcs = new TaskCompletionSource<ServiceResult<TResponse>>();
				// The linked source lets either the caller's token or this entry's own Dispose
				// cancel the task through the same registration.
				m_cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
				m_cancellationTokenRegistration = m_cancellationTokenSource.Token.Register(() =>
				{
					Log.Info($"Cancelling pending work for token: {token}");
					tcs.TrySetCanceled();
				});
				Token = token;
				Task = tcs.Task;
				// Action parses the host's JSON into the typed result. Because both paths use
				// TrySet, only the first of result or cancellation takes effect.
				Action = (result) => { tcs.TrySetResult(ServiceJsonUtility.FromJson<ServiceResult<TResponse>>(result)); };
			}

			public long Token { get; }
			public Task<ServiceResult<TResponse>> Task { get; }
			public Action<string> Action { get; }

			public void Dispose()
			{
				// Cancel runs first so the registered callback marks the task cancelled before the
				// registration and source are released.
				m_cancellationTokenSource.Cancel();
				m_cancellationTokenRegistration.Dispose();
				m_cancellationTokenSource.Dispose();
			}

			private readonly CancellationTokenRegistration m_cancellationTokenRegistration;
			private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
		}

		/// <summary>
		/// This untyped view lets one dictionary hold entries of every response type.
		/// </summary>
		private interface IPendingWork
		{
			long Token { get; }
			Action<string> Action { get; }
			void Dispose();
		}

		private const string c_apiName = "CoursesCallbacksApi";
		private static readonly Logger Log = LogManager.GetLogger("CoursesCallbacksApi");
		private readonly Action<XamarinApiCallbackDto> m_callback;
		private object m_lock = new object();
		private bool m_disposed;
		private long m_token;
		private readonly Dictionary<long, IPendingWork> m_pendingWork;
	}
}
