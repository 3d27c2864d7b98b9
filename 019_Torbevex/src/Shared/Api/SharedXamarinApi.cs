using Facility.Core;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Libronix.Utility.Xamarin.Api;
using System;
using System.Collections.Generic;
using System.Linq;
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
				// Balances only a successful increment; a failed TryIncrement also leaves a
				// decrement call here.
				registration?.Handle?.TryDecrement();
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
