using Facility.Core;
using Libronix.Utility;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Libronix.Utility.Xamarin.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api
{
	/// <summary>
	/// Routes named calls to registered callers; all registry access goes through m_lock.
	/// </summary>
	public class SharedXamarinApi
	{
		readonly Dictionary<string, Registration> m_registrations;
		static readonly Logger Log = LogManager.GetLogger("SharedXamarinApi");
		readonly object m_lock;

		public SharedXamarinApi()
		{
			m_registrations = new Dictionary<string, Registration>();
			m_lock = new object();
		}

		public async Task HandleRequestAsync(string api, string method, string request,
				Action onRegistered = null, Action<string> onSuccess = null, Action onCancelled = null)
		{
			Registration registration;
			bool succeeded;
			lock (m_lock)
			{
				m_registrations.TryGetValue(api, out registration);
				// The handle is counted under the lock, so removing the api afterwards still sees
				// this call in flight; false means the handle is closed.
				succeeded = registration?.Handle?.TryIncrement() ?? false;
			}
			var call = new Call(registration?.Handle, succeeded);
			try
			{
				string response;
				if (registration == null)
				{
					string error = "Call to method " + method + " on unregistered api " + api + ".";
					Log.Warn(error);
					response = ServiceResult.Failure(ServiceErrors.CreateInvalidRequest(error)).ToJson();
				}
				else if (!succeeded)
				{
					string error = "Call to method " + method + " on closed api " + api + ".";
					Log.Warn(error);
					response = ServiceResult.Failure(ServiceErrors.CreateInvalidRequest(error)).ToJson();
				}
				else
				{
					// The task is started before onRegistered runs, so the callback fires once the
					// method is running.
					s_currentCall.Value = call;
					var task = registration.Caller.ExecuteMethodAsync(method, request);
					onRegistered?.Invoke();
					response = await task;
				}
				// Failures for unknown or closed apis still go through onSuccess, as JSON failure
				// results.
				onSuccess?.Invoke(response);
			}
			catch (OperationCanceledException)
			{
				onCancelled?.Invoke();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unhandled exception in XamarinApi call to " + api + " method " + method + ".");
				throw;
			}
			finally
			{
				// Balances only a successful increment that BeginCall has not already given back.
				if (call.TakeCount())
					call.Handle.TryDecrement();
			}
		}

		public ApiHandle RegisterApi(IXamarinApiCaller caller)
		{
			// Returns null when the name was not already registered.
			return RegisterApis(new List<IXamarinApiCaller> {caller}).FirstOrDefault();
		}

		/// <summary>
		/// Returns the handles of registrations being replaced, not the new ones; a new name yields
		/// nothing.
		/// </summary>
		public List<ApiHandle> RegisterApis(List<IXamarinApiCaller> callers)
		{
			lock (m_lock)
			{
				var oldHandles = new List<ApiHandle>();
				foreach (var caller in callers)
				{
					if (m_registrations.ContainsKey(caller.Name))
						oldHandles.Add(m_registrations[caller.Name].Handle);
					// A duplicate name replaces the old registration without disposing its caller.
					m_registrations[caller.Name] = new Registration(caller);
				}
				return oldHandles;
			}
		}

		/// <summary>
		/// Unknown names are skipped; callers of removed apis are disposed while the lock is held.
		/// </summary>
		public List<ApiHandle> RemoveApis(List<string> names)
		{
			lock (m_lock)
			{
				var removedHandles = new List<ApiHandle>();
				foreach (var name in names)
				{
					if (m_registrations.ContainsKey(name))
					{
						var registration = m_registrations[name];
						registration.Caller.Dispose();
						removedHandles.Add(registration.Handle);
						m_registrations.Remove(name);
					}
				}

				return removedHandles;
			}
		}

		public List<ApiHandle> RemoveApis()
		{
			lock (m_lock)
			{
				var removedHandles = new List<ApiHandle>();

				foreach (var registration in m_registrations.Values)
				{
					registration.Caller.Dispose();
					removedHandles.Add(registration.Handle);
				}

				m_registrations.Clear();

				return removedHandles;
			}
		}

		/// <summary>
		/// Called at the start of a method that waits on api handles (see GetApiHandles): the
		/// request running it stops counting on its api's handle, so such a wait never waits on the
		/// request that makes it.
		/// </summary>
		public IDisposable BeginCall()
		{
			var call = s_currentCall.Value;
			if (call != null && call.TakeCount())
				call.Handle.TryDecrement();
			return Scope.Empty;
		}

		/// <summary>
		/// Hands over the handles of the named apis (unknown names are skipped): each registration
		/// goes on with a fresh handle for the calls that start from now, and the returned handles
		/// count only the calls already in flight, so waiting on them closes nothing still
		/// registered.
		/// </summary>
		public List<ApiHandle> GetApiHandles(List<string> names)
		{
			lock (m_lock)
			{
				var handles = new List<ApiHandle>();
				foreach (var name in names)
				{
					if (m_registrations.TryGetValue(name, out var registration))
					{
						handles.Add(registration.Handle);
						m_registrations[name] = new Registration(registration.Caller);
					}
				}
				return handles;
			}
		}

		public List<IXamarinApiCaller> GetRegisteredApis()
		{
			lock (m_lock)
				return m_registrations.Values.Select(x => x.Caller).ToList();
		}

		public ApiHandle UnregisterApi(string name)
		{
			return RemoveApis(new List<string> {name}).FirstOrDefault();
		}

		class Call
		{
			public Call(ApiHandle handle, bool isCounted)
			{
				Handle = handle;
				m_isCounted = isCounted ? 1 : 0;
			}

			public ApiHandle Handle { get; }

			// True once, for whichever of BeginCall and the end of the request comes first.
			public bool TakeCount() => Interlocked.Exchange(ref m_isCounted, 0) == 1;

			int m_isCounted;
		}

		static readonly AsyncLocal<Call> s_currentCall = new AsyncLocal<Call>();

		class Registration
		{
			public Registration(IXamarinApiCaller caller)
			{
				Caller = caller;
				Handle = new ApiHandle(caller.Name);
			}
			public IXamarinApiCaller Caller { get; }
			public ApiHandle Handle { get; }
		}
	}
}
