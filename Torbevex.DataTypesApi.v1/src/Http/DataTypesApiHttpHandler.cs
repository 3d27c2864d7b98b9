using System;
using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.DataTypesApi.v1.Http
{
	/// <summary>
	/// The HTTP adapter for <see cref="IDataTypesApi"/>.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class DataTypesApiHttpHandler : ServiceHttpHandler
	{
		/// <summary>
		/// Constructs an HTTP handler for the specified service and settings.
		/// </summary>
		public DataTypesApiHttpHandler(IDataTypesApi service, ServiceHttpHandlerSettings settings)
			: base(settings)
		{
			if (service is null)
				throw new ArgumentNullException(nameof(service));
			m_service = service;
		}

		/// <summary>
		/// Tries to handle an HTTP request.
		/// </summary>
		public override async System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleHttpRequestAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken)
		{
			return await AdaptTask(TryHandleGetDataTypeBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetNearbyBibleReferencesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleCompareReferencesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleConvertReferencesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetReferenceBatchAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleParseReferencesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetReferenceAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleTransformReferencesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetDataTypeAsync(httpRequest, cancellationToken)).ConfigureAwait(true);
		}

		/// <summary>
		/// Tries to handle an HTTP request that invokes the GetDataType method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleGetDataTypeAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.GetDataTypeMapping, httpRequest, m_service.GetDataTypeAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the GetDataTypeBatch method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleGetDataTypeBatchAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.GetDataTypeBatchMapping, httpRequest, m_service.GetDataTypeBatchAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the GetReference method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleGetReferenceAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.GetReferenceMapping, httpRequest, m_service.GetReferenceAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the GetReferenceBatch method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleGetReferenceBatchAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.GetReferenceBatchMapping, httpRequest, m_service.GetReferenceBatchAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the CompareReferences method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleCompareReferencesAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.CompareReferencesMapping, httpRequest, m_service.CompareReferencesAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the ConvertReferences method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleConvertReferencesAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.ConvertReferencesMapping, httpRequest, m_service.ConvertReferencesAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the ParseReferences method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleParseReferencesAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.ParseReferencesMapping, httpRequest, m_service.ParseReferencesAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the TransformReferences method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleTransformReferencesAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.TransformReferencesMapping, httpRequest, m_service.TransformReferencesAsync, cancellationToken);

		/// <summary>
		/// Tries to handle an HTTP request that invokes the GetNearbyBibleReferences method.
		/// </summary>
		public System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage?> TryHandleGetNearbyBibleReferencesAsync(System.Net.Http.HttpRequestMessage httpRequest, System.Threading.CancellationToken cancellationToken) =>
			TryHandleServiceMethodAsync(DataTypesApiHttpMapping.GetNearbyBibleReferencesMapping, httpRequest, m_service.GetNearbyBibleReferencesAsync, cancellationToken);

		private readonly IDataTypesApi m_service;
	}
}
