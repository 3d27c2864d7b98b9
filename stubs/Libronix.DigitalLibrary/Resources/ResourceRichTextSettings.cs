// Stands in for Libronix.DigitalLibrary (outside library): what the rich text of a text range leaves out or adds.
namespace Libronix.DigitalLibrary
{
	public sealed class ResourceRichTextSettings
	{
		public bool ExcludeAlternateText { get; set; }

		public bool ExcludeFields { get; set; }

		public bool ExcludeData { get; set; }

		public bool ExcludeLinks { get; set; }

		public bool ExcludeMilestones { get; set; }

		public bool IncludeInputRuns { get; set; }

		public ResourceRichTextInterlinearSetting InterlinearSetting { get; set; }
	}

	public enum ResourceRichTextInterlinearSetting
	{
		IncludeAllData,
		IncludeOnlyInterlinearData,
		ExcludeInterlinearData,
	}
}
