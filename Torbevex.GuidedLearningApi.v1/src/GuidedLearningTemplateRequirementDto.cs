using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A requirements for consuming a Guided Learning.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementDto : ServiceDto<GuidedLearningTemplateRequirementDto>
	{
		/// <summary>
		/// The kind.
		/// </summary>
		public GuidedLearningTemplateRequirementKind? Kind { get; set; }

		/// <summary>
		/// A Lorvinix command, if kind==command.
		/// </summary>
		public GuidedLearningTemplateRequirementCommandDto Command { get; set; }

		/// <summary>
		/// A platform-neutral reference, if kind==reference.
		/// </summary>
		public GuidedLearningTemplateRequirementReferenceDto Reference { get; set; }

		/// <summary>
		/// A resource, if kind==resource.
		/// </summary>
		public GuidedLearningTemplateRequirementResourceDto Resource { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementDto other)
		{
			return other is object &&
				Kind == other.Kind &&
				ServiceDataUtility.AreEquivalentDtos(Command, other.Command) &&
				ServiceDataUtility.AreEquivalentDtos(Reference, other.Reference) &&
				ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource);
		}
	}
}
