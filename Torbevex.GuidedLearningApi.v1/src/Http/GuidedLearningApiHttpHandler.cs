#pragma warning disable 1591
namespace Torbevex.GuidedLearningApi.v1.Http
{
	/// <summary>
	/// An HTTP handler that wraps <see cref="IGuidedLearningApi" />.
	/// </summary>
	/// <remarks><para>This HTTP handler maps HTTP requests to method calls performed on the wrapped instance.</para>
	/// <para>If authentication is required, a delegate that asynchronously returns a current <see cref="Facility.Core.Http.ServiceIdentity" /> must be provided
	/// to the constructor. The provided instance should throw a <see cref="Facility.Core.ServiceUnauthenticatedException" /> when
	/// authentication is not provided or is invalid.</para>
	/// <para>The hosting process is entirely responsible for HTTPS/TLS connection termination, network interface
	/// binding, setting timeouts, and client authentication.</para>
	/// <para>This HTTP handler can be hosted for the following fully-qualified URLs:
	/// <list type="bullet">
	/// <item><description>https://host/api/guided-learning/v1/templates</description></item>
	/// <item><description>https://host/api/guided-learning/v1/templates/{resourceId}</description></item>
	/// <item><description>https://host/api/guided-learning/v1/plans</description></item>
	/// <item><description>https://host/api/guided-learning/v1/plans/{planId}</description></item>
	/// <item><description>https://host/api/guided-learning/v1/plans/{planId}/progress</description></item>
	/// </list></para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningApiHttpHandler : global::Facility.Core.Http.ServiceHttpHandler
	{
		/// <summary>
		/// Constructs a <see cref="GuidedLearningApiHttpHandler" />.
		/// </summary>
		/// <param name="service">The wrapped instance.</param>
		/// <param name="settings">The HTTP handler settings.</param>
		public GuidedLearningApiHttpHandler(IGuidedLearningApi? service, global::Facility.Core.Http.ServiceHttpHandlerSettings settings)
			: base(settings)
		{
			// A null service is rejected here so that every TryHandle method can call through
			// m_service without its own check; the handler never works without a wrapped instance.
			if (service is null)
				throw new global::System.ArgumentNullException(nameof(service));

			m_service = service;
		}

		/// <inheritdoc />
		public async override global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleHttpRequestAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			// Each handler is tried in turn and returns null when its mapping does not match the
			// request, so the first non-null response wins and later handlers are not tried.
			// Because the plan and template routes share path prefixes, a request that more than
			// one mapping accepts goes to whichever handler comes first here, so reordering can
			// change which service method runs. If no mapping matches, the whole chain yields
			// null, leaving the request for the host to pass on.
			return
				await AdaptTask(TryHandleCreatePlanAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleListPlansAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetPlanAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleDeletePlanAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleUpdatePlanProgressAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetTemplatesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleCreateTemplateAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetTemplateAsync(httpRequest, cancellationToken)).ConfigureAwait(true);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the CreateTemplate method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleCreateTemplateAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			// The method group is passed rather than invoked: the base class builds the request
			// DTO from the HTTP request using the mapping, then calls the service method only if
			// the mapping matches.
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.CreateTemplateMapping, httpRequest, m_service.CreateTemplateAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the GetTemplates method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleGetTemplatesAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.GetTemplatesMapping, httpRequest, m_service.GetTemplatesAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the GetTemplate method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleGetTemplateAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.GetTemplateMapping, httpRequest, m_service.GetTemplateAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the GetPlan method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleGetPlanAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.GetPlanMapping, httpRequest, m_service.GetPlanAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the UpdatePlanProgress method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleUpdatePlanProgressAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.UpdatePlanProgressMapping, httpRequest, m_service.UpdatePlanProgressAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the CreatePlan method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleCreatePlanAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.CreatePlanMapping, httpRequest, m_service.CreatePlanAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the DeletePlan method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleDeletePlanAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			// DeletePlan shares the plans/{planId} path with GetPlan, which is tried first, so
			// only the HTTP method in each mapping keeps them apart.
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.DeletePlanMapping, httpRequest, m_service.DeletePlanAsync, cancellationToken);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for the ListPlans method.
		/// </summary>
		/// <param name="httpRequest">The <see cref="global::System.Net.Http.HttpRequestMessage" />.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage?> TryHandleListPlansAsync(global::System.Net.Http.HttpRequestMessage httpRequest, global::System.Threading.CancellationToken cancellationToken)
		{
			// A GET on the plans collection goes here, while CreatePlan, tried earlier, takes a
			// POST on the same path, so the mapping's HTTP method is what tells the two apart.
			return base.TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.ListPlansMapping, httpRequest, m_service.ListPlansAsync, cancellationToken);
		}

		/// <summary>
		/// Set once in the constructor and never null after it, since the constructor throws on a
		/// null service.
		/// </summary>
		private readonly IGuidedLearningApi m_service;
	}
}
#pragma warning restore 1591
