using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api
{
    /// <summary>
    /// Counts the in-flight calls of one named API and lets waiters await the point where that
    /// count is zero after Wait has begun. Once finished, the handle never reopens, so each user
    /// switch needs fresh handles.
    /// </summary>
    public class ApiHandle
    {
        public ApiHandle(string name)
        {
            Name = name;
            m_lock = new object();
            m_taskCompletionSource = new TaskCompletionSource<bool>();
        }

        public string Name { get; }

        /// <summary>
        /// Refused once Wait has been called, so no new call can start while the remaining ones
        /// drain.
        /// </summary>
        public bool TryIncrement()
        {
            lock (m_lock)
            {
                if (m_waiting)
                    return false;

                m_callsInProgress += 1;
                return true;
            }
        }

        public bool TryDecrement()
        {
            lock (m_lock)
            {
                // Refused at zero and after finishing, so the count never goes negative and the
                // task is not completed twice.
                if (m_callsInProgress == 0 || m_finished)
                    return false;

                m_callsInProgress -= 1;
                TryFinish();
                return true;
            }
        }

        public Task Wait(CancellationToken cancellationToken)
        {
            lock (m_lock)
            {
                m_waiting = true;
                if (!TryFinish())
                {
                    // If the token fires first, only the returned task is cancelled. The handle
                    // still finishes when the last call ends, and that disposes these
                    // registrations.
                    m_registrations.Add(cancellationToken.Register(() => m_taskCompletionSource.TrySetCanceled()));
                }
                return m_taskCompletionSource.Task;
            }
        }

        /// <summary>
        /// Callers hold m_lock. The task completes only when a waiter exists and no calls remain.
        /// m_finished makes this happen once.
        /// </summary>
        private bool TryFinish()
        {
            if (m_finished)
                return true;

            if (m_waiting && m_callsInProgress == 0)
            {
                m_taskCompletionSource.TrySetResult(true);
                foreach (var cancellationTokenRegistration in m_registrations)
                    cancellationTokenRegistration.Dispose();
                m_finished = true;
            }

            return m_finished;
        }

        readonly object m_lock;

        long m_callsInProgress;
        bool m_waiting;
        bool m_finished;
        readonly TaskCompletionSource<bool> m_taskCompletionSource;
        readonly List<CancellationTokenRegistration> m_registrations = new List<CancellationTokenRegistration>();
    }
}
