/*
 * Turns a method name plus request JSON into a call on ILearningApi, covering ten plan and
 * template operations through XamarinApiUtility. The ILearningApi instance is built lazily on the
 * first matched name, and all calls share the token of one CancellationTokenSource that lives as
 * long as this caller. Dispose is the only place that token is cancelled.
 */
using Torbevex.LearningApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	public sealed class LearningApiCaller : IXamarinApiCaller
	{
		/// <summary>
		/// Storing the Lazy rather than an instance defers creating the API to the first dispatched
		/// call, where any error from creating it surfaces.
		/// </summary>
		public LearningApiCaller(Lazy<ILearningApi> api)
		{
			m_api = api;
		}

		public string Name => ApiName;

		/// <summary>
		/// Returns the utility's task without awaiting it, so the token read and the switch run
		/// synchronously on the calling thread.
		/// </summary>
		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			var cancellationToken = m_cancellationTokenSource.Token;
			// Each case fixes the request and response types for its method, e.g. "upgradePlan"
			// pairs UpgradePlanRequestDto with UpgradePlanResponseDto for UpgradePlanAsync.
			switch (name)
			{
			case "updateTemplates":
				return XamarinApiUtility.ExecuteMethodAsync<UpdateTemplatesRequestDto, UpdateTemplatesResponseDto>(m_api.Value.UpdateTemplatesAsync, requestJson, cancellationToken);
			case "deletePlan":
				return XamarinApiUtility.ExecuteMethodAsync<DeletePlanRequestDto, DeletePlanResponseDto>(m_api.Value.DeletePlanAsync, requestJson, cancellationToken);
			case "getOverviewPlanInfos":
				return XamarinApiUtility.ExecuteMethodAsync<GetOverviewPlanInfosRequestDto, GetOverviewPlanInfosResponseDto>(m_api.Value.GetOverviewPlanInfosAsync, requestJson, cancellationToken);
			case "getPlanData":
				return XamarinApiUtility.ExecuteMethodAsync<GetPlanDataRequestDto, GetPlanDataResponseDto>(m_api.Value.GetPlanDataAsync, requestJson, cancellationToken);
			case "getTemplateData":
				return XamarinApiUtility.ExecuteMethodAsync<GetTemplateDataRequestDto, GetTemplateDataResponseDto>(m_api.Value.GetTemplateDataAsync, requestJson, cancellationToken);
			case "createPlan":
				return XamarinApiUtility.ExecuteMethodAsync<CreatePlanRequestDto, CreatePlanResponseDto>(m_api.Value.CreatePlanAsync, requestJson, cancellationToken);
			case "savePlanProgress":
				return XamarinApiUtility.ExecuteMethodAsync<SavePlanProgressRequestDto, SavePlanProgressResponseDto>(m_api.Value.SavePlanProgressAsync, requestJson, cancellationToken);
			case "canMergeTemplates":
				return XamarinApiUtility.ExecuteMethodAsync<CanMergeTemplatesRequestDto, CanMergeTemplatesResponseDto>(m_api.Value.CanMergeTemplatesAsync, requestJson, cancellationToken);
			case "createMergedPlan":
				return XamarinApiUtility.ExecuteMethodAsync<CreateMergedPlanRequestDto, CreateMergedPlanResponseDto>(m_api.Value.CreateMergedPlanAsync, requestJson, cancellationToken);
			case "upgradePlan":
				return XamarinApiUtility.ExecuteMethodAsync<UpgradePlanRequestDto, UpgradePlanResponseDto>(m_api.Value.UpgradePlanAsync, requestJson, cancellationToken);
			}

			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		public void Dispose()
		{
			// Cancelling first lets in-flight calls observe the token before the source is
			// released.
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "LearningApi";

		private readonly Lazy<ILearningApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
