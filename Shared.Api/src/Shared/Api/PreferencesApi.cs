/*
 * Reads and writes expanded or collapsed toggle states for a resource through the injected
 * preferences manager. Each call wraps the manager in ResourcePreferences scoped to the request's
 * resource id. Only an expanded state is ever stored, because collapsing or leaving the state
 * unspecified deletes the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.PreferencesApi.v1;
using Libronix.Utility;
using Libronix.Utility.Preferences;
using Lorvinix.Documents.Contracts.Resources;

namespace Shared.Api
{
	public class PreferencesApi : IPreferencesApi
	{
		public async Task<ServiceResult<GetResourceToggleStatesResponseDto>> GetResourceToggleStatesAsync(GetResourceToggleStatesRequestDto request, CancellationToken cancellationToken)
		{
			// A null or empty resource id is rejected with a field-required error before any
			// preferences are read.
			if (StringUtility.IsNullOrEmpty(request.ResourceId))
			{
				return ServiceResult.Failure<GetResourceToggleStatesResponseDto>(ServiceErrors.CreateRequestFieldRequired(nameof(GetResourceToggleStatesRequestDto.ResourceId)));
			}

			// A null toggle list is treated as empty, giving a success with no states.
			var toggleIds = EnumerableUtility.EmptyIfNull(request.ToggleIds).ToList();
			var resourcePreferences = new ResourcePreferences(new Libronix.Utility.Preferences.PreferencesSource(m_preferencesManager), request.ResourceId);
			var stateList = new List<ResourceToggleStateDto>();
			foreach (var toggleId in toggleIds)
			{
				// Each requested toggle is reported in request order, duplicates included.
				var expanded = resourcePreferences.IsToggleExpanded(toggleId).GetValue();
				stateList.Add(new ResourceToggleStateDto
				{
					ToggleId = toggleId,
					Expanded = expanded,
				});
			}
			return ServiceResult.Success(new GetResourceToggleStatesResponseDto
			{
				States = stateList,
			});
		}

		public async Task<ServiceResult<SetResourceToggleStatesResponseDto>> SetResourceToggleStatesAsync(SetResourceToggleStatesRequestDto request, CancellationToken cancellationToken)
		{
			if (StringUtility.IsNullOrEmpty(request.ResourceId))
			{
				return ServiceResult.Failure<SetResourceToggleStatesResponseDto>(ServiceErrors.CreateRequestFieldRequired(nameof(SetResourceToggleStatesRequestDto.ResourceId)));
			}
			// At least one state is required. An empty or null list fails rather than succeeding
			// as a no-op.
			if (EnumerableUtility.IsNullOrEmpty(request.States))
			{
				return ServiceResult.Failure<SetResourceToggleStatesResponseDto>(ServiceErrors.CreateRequestFieldRequired(nameof(SetResourceToggleStatesRequestDto.States)));
			}

			var resourcePreferences = new ResourcePreferences(new Libronix.Utility.Preferences.PreferencesSource(m_preferencesManager), request.ResourceId);

			// Entries with an empty toggle id are skipped silently and are not reported as errors.
			foreach (var state in request.States.Where(x => !StringUtility.IsNullOrEmpty(x.ToggleId)))
			{
				var pref = resourcePreferences.IsToggleExpanded(state.ToggleId);

				// True stores the value, while false or null deletes it, so a collapsed toggle is
				// represented by the absence of a stored value.
				if (state.Expanded.HasValue)
				{
					if (state.Expanded.Value)
					{
						pref.SetValue(true);
					}
					else
					{
						pref.DeleteValue();
					}
				}
				else
				{
					pref.DeleteValue();
				}
			}

			return ServiceResult.Success(new SetResourceToggleStatesResponseDto
			{
			});
		}

		public PreferencesApi(IPreferencesManager preferencesManager)
		{
			// A null manager is rejected at construction, so the methods can use the field without
			// checks.
			m_preferencesManager = preferencesManager ?? throw new ArgumentNullException(nameof(preferencesManager));
		}

		private readonly IPreferencesManager m_preferencesManager;
	}
}
