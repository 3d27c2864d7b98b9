using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Facility.Core.Http;

namespace Backend.Tests.Facility
{
	/// <summary>
	/// A test double of a generated I*Api: each call is recorded and answered by the given function.
	/// </summary>
	public class ServiceDouble<TApi> : DispatchProxy
		where TApi : class
	{
		public static TApi Create(Func<string, object, object> respond, List<object> requests)
		{
			var api = DispatchProxy.Create<TApi, ServiceDouble<TApi>>();
			var proxy = (ServiceDouble<TApi>) (object) api;
			proxy.m_respond = respond;
			proxy.m_requests = requests;
			return api;
		}

		protected override object Invoke(MethodInfo targetMethod, object[] args)
		{
			m_requests.Add(args[0]);
			var result = m_respond(targetMethod.Name, args[0]);
			var resultType = targetMethod.ReturnType.GetGenericArguments()[0];
			return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(resultType).Invoke(null, new[] { result });
		}

		private Func<string, object, object> m_respond;
		private List<object> m_requests;
	}

	internal static class InProcessHttp
	{
		public static readonly ServiceHttpHandlerSettings HandlerSettings = new ServiceHttpHandlerSettings { RootPath = "/api/v1" };

		/// <summary>
		/// Client settings whose HttpClient sends every request to the handler.
		/// </summary>
		public static HttpClientServiceSettings Over(ServiceHttpHandler handler) =>
			new HttpClientServiceSettings { BaseUri = new Uri("http://127.0.0.1/api/v1/"), HttpClient = new HttpClient(handler) };
	}
}
