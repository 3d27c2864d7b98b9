// Stand-in for the guided-learning engine's requirement checker contract
// (Libronix.DigitalLibrary.GuidedLearning): the host answers which resources are unlocked, which
// commands run and whether a resource covers a reference.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Libronix.DataTypes;
using Libronix.Utility;
using Libronix.Utility.Threading;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	public interface IGuidedLearningTemplateRequirementChecker
	{
		Task<ReadOnlyCollection<Tuple<string, bool>>> CanExecuteCommands(AsyncMethodContext context, IEnumerable<string> commandUrls);

		Tuple<ReadOnlyCollection<string>, ReadOnlyCollection<string>> GetAvailableAndUnavailableResourceIds(IEnumerable<string> resourceIds, IWorkState state);

		bool HasResourceForLanguageAndReferenceSuperset(LanguageName? language, DataTypeReference referenceSuperset, IWorkState state);

		void ResetCache();

		GuidedLearningTemplateRequirementCheckerInfo GetInfo();
	}

	/// <summary>
	/// What the checker's answers depend on: the app's and the licences' versions.
	/// </summary>
	public sealed class GuidedLearningTemplateRequirementCheckerInfo : IEquatable<GuidedLearningTemplateRequirementCheckerInfo>
	{
		public GuidedLearningTemplateRequirementCheckerInfo(string appVersion, string licensesVersion, int checkerVersion)
		{
			AppVersion = appVersion;
			LicensesVersion = licensesVersion;
			CheckerVersion = checkerVersion;
		}

		public string AppVersion { get; }
		public string LicensesVersion { get; }
		public int CheckerVersion { get; }

		public bool Equals(GuidedLearningTemplateRequirementCheckerInfo other) =>
			other != null && AppVersion == other.AppVersion && LicensesVersion == other.LicensesVersion && CheckerVersion == other.CheckerVersion;

		public override bool Equals(object obj) => Equals(obj as GuidedLearningTemplateRequirementCheckerInfo);

		public override int GetHashCode() => HashCode.Combine(AppVersion, LicensesVersion, CheckerVersion);
	}
}
