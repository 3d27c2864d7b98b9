// Stand-in for the guided-learning engine's requirement check (Libronix.DigitalLibrary.GuidedLearning):
// asks the host's checker which of a template's resources are unlocked, which commands run and
// whether a resource covers a required reference.
using System;
using System.Collections.Generic;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Threading;
using Torbevex.GuidedLearningApi.v1;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	internal sealed class GuidedLearningRequirementsCheck
	{
		public static GuidedLearningRequirementsCheck Run(GuidedLearningTemplateDto template, IGuidedLearningTemplateRequirementChecker checker, IWorkState workState)
		{
			var resourceIds = GuidedLearningTemplateConverter.GetResourceIds(template).ToList();
			var locked = new HashSet<string>();
			if (resourceIds.Count != 0)
			{
				var available = checker.GetAvailableAndUnavailableResourceIds(resourceIds, workState).Item1;
				locked.UnionWith(resourceIds.Except(available));
			}

			var requirements = new List<GuidedLearningTemplateRequirement>();
			foreach (var requirement in (template.Requirements ?? Array.Empty<GuidedLearningTemplateRequirementDto>()).Where(x => x != null))
			{
				if (requirement.Resource != null)
				{
					requirements.Add(new GuidedLearningTemplateRequirement { Title = requirement.Resource.Title, ResourceId = requirement.Resource.ResourceId, IsLocked = locked.Contains(requirement.Resource.ResourceId ?? "") });
				}
				else if (requirement.Command != null)
				{
					var canExecute = checker.CanExecuteCommands(new AsyncMethodContext(workState.CancellationToken), new[] { requirement.Command.Value })
						.GetAwaiter().GetResult().All(x => x.Item2);
					requirements.Add(new GuidedLearningTemplateRequirement { Title = requirement.Command.Title, CommandUri = requirement.Command.Value, IsLocked = !canExecute });
				}
				else if (requirement.Reference != null)
				{
					var language = GuidedLearningTemplateConverter.GetLanguage(requirement.Reference.Language);
					var hasResource = GuidedLearningTemplateConverter.GetReferences(requirement.Reference.ReferenceSupersets)
						.Any(x => checker.HasResourceForLanguageAndReferenceSuperset(language, x, workState));
					requirements.Add(new GuidedLearningTemplateRequirement { Title = requirement.Reference.Title, Language = language, IsLocked = !hasResource });
				}
			}

			return new GuidedLearningRequirementsCheck { Requirements = requirements.AsReadOnly(), LockedResourceIds = locked };
		}

		/// <summary>
		/// With no checker nothing is known to be missing, so nothing is locked.
		/// </summary>
		public static GuidedLearningRequirementsCheck None { get; } = new GuidedLearningRequirementsCheck { Requirements = Array.Empty<GuidedLearningTemplateRequirement>(), LockedResourceIds = new HashSet<string>() };

		public IReadOnlyList<GuidedLearningTemplateRequirement> Requirements { get; private set; }
		public HashSet<string> LockedResourceIds { get; private set; }
	}
}
