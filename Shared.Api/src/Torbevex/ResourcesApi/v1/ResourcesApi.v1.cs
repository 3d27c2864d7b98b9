/*
 * Declares the request and response shapes of a resource service. It covers license checks by
 * commerce id, milestone lookups by offset, range or raw reference, plain or rich text for a
 * range, rich-to-plain text conversion, and loading of saved positions and text ranges. Several
 * shapes are shared: LorvinixResourceMilestoneDto serves all three milestone queries,
 * LorvinixResourceTextRangeDto sits inside both a loaded text range and a loaded position, and
 * RichTextToPlainTextSettingsDto appears in both plain-text requests. IsEquivalentTo compares
 * field by field, sending lists to ServiceDataUtility.AreEquivalentFieldValues and nested DTOs to
 * ServiceDataUtility.AreEquivalentDtos. Numeric and Boolean fields are nullable, so an absent
 * value stays distinct from 0 or false.
 */
using System;
using System.Collections.Generic;
using Facility.Core;
using Torbevex.ResourcesApi.v1;

// ReSharper disable ExplicitCallerInfoArgument
// ReSharper disable InconsistentNaming
// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable ArrangeStaticMemberQualifier
// ReSharper disable UseStringInterpolation
// ReSharper disable LocalNameCapturedOnly
// ReSharper disable UnusedMember.Local
// ReSharper disable SuspiciousTypeConversion.Global
// ReSharper disable UnreachableSwitchArmDueToIntegerAnalysis

namespace Torbevex.ResourcesApi.v1
{
	/// <summary>
	/// Data transfer object for 'CheckLicensesRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CheckLicensesRequestDto : ServiceDto<CheckLicensesRequestDto>
	{
		/// <summary>
		/// Asks about a batch of commerce ids in one request, and the matching response returns a
		/// list of LicenseStatusDto.
		/// </summary>
		public CheckLicensesRequestDto()
		{
		}

		/// <summary>
		/// Compared via ServiceDataUtility.AreEquivalentFieldValues. With ==, two lists holding the
		/// same ids would differ unless they were the same instance.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<string> CommerceIds { get; set; }

		public override bool IsEquivalentTo(CheckLicensesRequestDto other) => other != null &&
			ServiceDataUtility.AreEquivalentFieldValues(CommerceIds, other.CommerceIds);
	}

	/// <summary>
	/// Data transfer object for 'CheckLicensesResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CheckLicensesResponseDto : ServiceDto<CheckLicensesResponseDto>
	{
		public CheckLicensesResponseDto()
		{
		}

		/// <summary>
		/// Each status names the CommerceId it describes, alongside a nullable IsUnlocked flag.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<LicenseStatusDto> Statuses { get; set; }

		public override bool IsEquivalentTo(CheckLicensesResponseDto other) => other != null &&
			ServiceDataUtility.AreEquivalentFieldValues(Statuses, other.Statuses);
	}

	/// <summary>
	/// Data transfer object for 'GetInputAnchorPreviewRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetInputAnchorPreviewRequestDto : ServiceDto<GetInputAnchorPreviewRequestDto>
	{
		public GetInputAnchorPreviewRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		/// <summary>
		/// Nullable, so a request without an offset is not equivalent to one with offset 0.
		/// </summary>
		public global::System.Int32? InputIndexedOffset { get; set; }

		/// <summary>
		/// Compared with ==, which is ordinal and case-sensitive, so versions differing only in
		/// letter case are not equivalent.
		/// </summary>
		public global::System.String IndexedVersion { get; set; }

		public override bool IsEquivalentTo(GetInputAnchorPreviewRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			InputIndexedOffset == other.InputIndexedOffset &&
			IndexedVersion == other.IndexedVersion;
	}

	/// <summary>
	/// Data transfer object for 'GetInputAnchorPreviewResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetInputAnchorPreviewResponseDto : ServiceDto<GetInputAnchorPreviewResponseDto>
	{
		public GetInputAnchorPreviewResponseDto()
		{
		}

		/// <summary>
		/// A single string, so equivalence here is one ordinal comparison after the null check.
		/// </summary>
		public global::System.String PlainText { get; set; }

		public override bool IsEquivalentTo(GetInputAnchorPreviewResponseDto other) => other != null &&
			PlainText == other.PlainText;
	}

	/// <summary>
	/// Data transfer object for 'GetIntersectingMilestonesForReferenceRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetIntersectingMilestonesForReferenceRequestDto : ServiceDto<GetIntersectingMilestonesForReferenceRequestDto>
	{
		public GetIntersectingMilestonesForReferenceRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		/// <summary>
		/// Held as a string and compared by exact ordinal match, so differently spaced or cased
		/// strings make non-equivalent requests.
		/// </summary>
		public global::System.String RawReference { get; set; }

		public override bool IsEquivalentTo(GetIntersectingMilestonesForReferenceRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			RawReference == other.RawReference;
	}

	/// <summary>
	/// Data transfer object for 'GetIntersectingMilestonesForReferenceResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetIntersectingMilestonesForReferenceResponseDto : ServiceDto<GetIntersectingMilestonesForReferenceResponseDto>
	{
		public GetIntersectingMilestonesForReferenceResponseDto()
		{
		}

		/// <summary>
		/// Same LorvinixResourceMilestoneDto as the offset and range queries, so all three
		/// milestone responses share one shape and one equivalence rule.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<LorvinixResourceMilestoneDto> Milestones { get; set; }

		public override bool IsEquivalentTo(GetIntersectingMilestonesForReferenceResponseDto other) => other != null &&
			ServiceDataUtility.AreEquivalentFieldValues(Milestones, other.Milestones);
	}

	/// <summary>
	/// Data transfer object for 'GetMilestonesAtOffsetRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetMilestonesAtOffsetRequestDto : ServiceDto<GetMilestonesAtOffsetRequestDto>
	{
		public GetMilestonesAtOffsetRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		/// <summary>
		/// A single offset with no length. GetMilestonesInRangeRequestDto adds IndexedLength to the
		/// same fields.
		/// </summary>
		public global::System.Int32? IndexedOffset { get; set; }

		public override bool IsEquivalentTo(GetMilestonesAtOffsetRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			IndexedOffset == other.IndexedOffset;
	}

	/// <summary>
	/// Data transfer object for 'GetMilestonesAtOffsetResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetMilestonesAtOffsetResponseDto : ServiceDto<GetMilestonesAtOffsetResponseDto>
	{
		public GetMilestonesAtOffsetResponseDto()
		{
		}

		/// <summary>
		/// List comparison goes through ServiceDataUtility, so two responses built separately with
		/// matching milestones can be equivalent.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<LorvinixResourceMilestoneDto> Milestones { get; set; }

		public override bool IsEquivalentTo(GetMilestonesAtOffsetResponseDto other) => other != null &&
			ServiceDataUtility.AreEquivalentFieldValues(Milestones, other.Milestones);
	}

	/// <summary>
	/// Data transfer object for 'GetMilestonesInRangeRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetMilestonesInRangeRequestDto : ServiceDto<GetMilestonesInRangeRequestDto>
	{
		public GetMilestonesInRangeRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		public global::System.Int32? IndexedOffset { get; set; }

		/// <summary>
		/// Both values are independent nullables, and the DTO enforces no range, so null, negative
		/// or any combination can be set. Equivalence needs both to match exactly.
		/// </summary>
		public global::System.Int32? IndexedLength { get; set; }

		public override bool IsEquivalentTo(GetMilestonesInRangeRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			IndexedOffset == other.IndexedOffset &&
			IndexedLength == other.IndexedLength;
	}

	/// <summary>
	/// Data transfer object for 'GetMilestonesInRangeResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetMilestonesInRangeResponseDto : ServiceDto<GetMilestonesInRangeResponseDto>
	{
		public GetMilestonesInRangeResponseDto()
		{
		}

		/// <summary>
		/// Shares the milestone list shape with the other two milestone responses.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<LorvinixResourceMilestoneDto> Milestones { get; set; }

		public override bool IsEquivalentTo(GetMilestonesInRangeResponseDto other) => other != null &&
			ServiceDataUtility.AreEquivalentFieldValues(Milestones, other.Milestones);
	}

	/// <summary>
	/// Data transfer object for 'GetPlainTextForTextRangeRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetPlainTextForTextRangeRequestDto : ServiceDto<GetPlainTextForTextRangeRequestDto>
	{
		public GetPlainTextForTextRangeRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		public global::System.Int32? IndexedOffset { get; set; }

		public global::System.Int32? IndexedLength { get; set; }

		/// <summary>
		/// Adds IndexedVersion and Settings to the offset and length fields that the milestone
		/// range request also has.
		/// </summary>
		public global::System.String IndexedVersion { get; set; }

		/// <summary>
		/// Same RichTextToPlainTextSettingsDto type as RichTextToPlainTextRequestDto.Settings,
		/// compared through AreEquivalentDtos rather than by reference.
		/// </summary>
		public RichTextToPlainTextSettingsDto Settings { get; set; }

		/// <summary>
		/// The four scalar fields are checked first. Because &amp;&amp; short-circuits, the nested
		/// Settings comparison runs only when they all match.
		/// </summary>
		public override bool IsEquivalentTo(GetPlainTextForTextRangeRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			IndexedOffset == other.IndexedOffset &&
			IndexedLength == other.IndexedLength &&
			IndexedVersion == other.IndexedVersion &&
			ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
	}

	/// <summary>
	/// Data transfer object for 'GetPlainTextForTextRangeResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetPlainTextForTextRangeResponseDto : ServiceDto<GetPlainTextForTextRangeResponseDto>
	{
		public GetPlainTextForTextRangeResponseDto()
		{
		}

		/// <summary>
		/// Same single-string shape as GetInputAnchorPreviewResponseDto and
		/// RichTextToPlainTextResponseDto.
		/// </summary>
		public global::System.String PlainText { get; set; }

		public override bool IsEquivalentTo(GetPlainTextForTextRangeResponseDto other) => other != null &&
			PlainText == other.PlainText;
	}

	/// <summary>
	/// Data transfer object for 'GetRichTextForTextRangeRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetRichTextForTextRangeRequestDto : ServiceDto<GetRichTextForTextRangeRequestDto>
	{
		/// <summary>
		/// Has the same four fields as GetPlainTextForTextRangeRequestDto but no Settings, and its
		/// response carries RichText instead of PlainText.
		/// </summary>
		public GetRichTextForTextRangeRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		public global::System.Int32? IndexedOffset { get; set; }

		public global::System.Int32? IndexedLength { get; set; }

		public global::System.String IndexedVersion { get; set; }

		public override bool IsEquivalentTo(GetRichTextForTextRangeRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			IndexedOffset == other.IndexedOffset &&
			IndexedLength == other.IndexedLength &&
			IndexedVersion == other.IndexedVersion;
	}

	/// <summary>
	/// Data transfer object for 'GetRichTextForTextRangeResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetRichTextForTextRangeResponseDto : ServiceDto<GetRichTextForTextRangeResponseDto>
	{
		public GetRichTextForTextRangeResponseDto()
		{
		}

		/// <summary>
		/// Compared with ordinal ==, so any difference in the text, including whitespace, makes two
		/// responses non-equivalent.
		/// </summary>
		public global::System.String RichText { get; set; }

		public override bool IsEquivalentTo(GetRichTextForTextRangeResponseDto other) => other != null &&
			RichText == other.RichText;
	}

	/// <summary>
	/// Data transfer object for 'LicenseStatus'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LicenseStatusDto : ServiceDto<LicenseStatusDto>
	{
		public LicenseStatusDto()
		{
		}

		public global::System.String CommerceId { get; set; }

		/// <summary>
		/// Nullable, so a status can hold null as well as true or false, and only equal states are
		/// equivalent.
		/// </summary>
		public global::System.Boolean? IsUnlocked { get; set; }

		public override bool IsEquivalentTo(LicenseStatusDto other) => other != null &&
			CommerceId == other.CommerceId &&
			IsUnlocked == other.IsUnlocked;
	}

	/// <summary>
	/// Data transfer object for 'LoadResourcePositionRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LoadResourcePositionRequestDto : ServiceDto<LoadResourcePositionRequestDto>
	{
		public LoadResourcePositionRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		/// <summary>
		/// Held as a plain string; the matching response carries a structured
		/// LorvinixResourcePositionDto instead.
		/// </summary>
		public global::System.String SavedPosition { get; set; }

		public override bool IsEquivalentTo(LoadResourcePositionRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			SavedPosition == other.SavedPosition;
	}

	/// <summary>
	/// Data transfer object for 'LoadResourcePositionResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LoadResourcePositionResponseDto : ServiceDto<LoadResourcePositionResponseDto>
	{
		public LoadResourcePositionResponseDto()
		{
		}

		/// <summary>
		/// Compared through ServiceDataUtility.AreEquivalentDtos, so two responses holding separate
		/// but matching position objects are equivalent.
		/// </summary>
		public LorvinixResourcePositionDto Position { get; set; }

		public override bool IsEquivalentTo(LoadResourcePositionResponseDto other) => other != null &&
			ServiceDataUtility.AreEquivalentDtos(Position, other.Position);
	}

	/// <summary>
	/// Data transfer object for 'LoadTextRangeRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LoadTextRangeRequestDto : ServiceDto<LoadTextRangeRequestDto>
	{
		public LoadTextRangeRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		/// <summary>
		/// Like SavedPosition in LoadResourcePositionRequestDto, a string whose structured form
		/// arrives as LorvinixResourceTextRangeDto in LoadTextRangeResponseDto.
		/// </summary>
		public global::System.String SavedTextRange { get; set; }

		public override bool IsEquivalentTo(LoadTextRangeRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			SavedTextRange == other.SavedTextRange;
	}

	/// <summary>
	/// Data transfer object for 'LoadTextRangeResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LoadTextRangeResponseDto : ServiceDto<LoadTextRangeResponseDto>
	{
		public LoadTextRangeResponseDto()
		{
		}

		public LorvinixResourceTextRangeDto TextRange { get; set; }

		public override bool IsEquivalentTo(LoadTextRangeResponseDto other) => other != null &&
			ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange);
	}

	/// <summary>
	/// Data transfer object for 'LorvinixResourceMilestone'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LorvinixResourceMilestoneDto : ServiceDto<LorvinixResourceMilestoneDto>
	{
		public LorvinixResourceMilestoneDto()
		{
		}

		/// <summary>
		/// Kind, DataType and HeadwordLanguage are strings compared by ordinal ==, while References
		/// and Headwords are lists compared through ServiceDataUtility.
		/// </summary>
		public global::System.String Kind { get; set; }

		public global::System.Int32? IndexedOffset { get; set; }

		public global::System.Int32? IndexedLength { get; set; }

		public global::System.Collections.Generic.IReadOnlyList<string> References { get; set; }

		public global::System.Collections.Generic.IReadOnlyList<string> Headwords { get; set; }

		public global::System.String DataType { get; set; }

		public global::System.String HeadwordLanguage { get; set; }

		/// <summary>
		/// All seven fields must match. &amp;&amp; stops at the first mismatch, so the list
		/// comparisons run only once Kind and both numbers already agree.
		/// </summary>
		public override bool IsEquivalentTo(LorvinixResourceMilestoneDto other) => other != null &&
			Kind == other.Kind &&
			IndexedOffset == other.IndexedOffset &&
			IndexedLength == other.IndexedLength &&
			ServiceDataUtility.AreEquivalentFieldValues(References, other.References) &&
			ServiceDataUtility.AreEquivalentFieldValues(Headwords, other.Headwords) &&
			DataType == other.DataType &&
			HeadwordLanguage == other.HeadwordLanguage;
	}

	/// <summary>
	/// Data transfer object for 'LorvinixResourcePosition'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LorvinixResourcePositionDto : ServiceDto<LorvinixResourcePositionDto>
	{
		public LorvinixResourcePositionDto()
		{
		}

		public global::System.Int32? IndexedOffset { get; set; }

		/// <summary>
		/// A position holds its own IndexedOffset plus a nested text range. The offset is compared
		/// by value and the range through AreEquivalentDtos, where two null ranges are compared as
		/// well.
		/// </summary>
		public LorvinixResourceTextRangeDto TextRange { get; set; }

		public override bool IsEquivalentTo(LorvinixResourcePositionDto other) => other != null &&
			IndexedOffset == other.IndexedOffset &&
			ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange);
	}

	/// <summary>
	/// Data transfer object for 'LorvinixResourceTextRange'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class LorvinixResourceTextRangeDto : ServiceDto<LorvinixResourceTextRangeDto>
	{
		public LorvinixResourceTextRangeDto()
		{
		}

		/// <summary>
		/// This offset and length pair is used by both LoadTextRangeResponseDto and
		/// LorvinixResourcePositionDto. For example, offset 10 with length 5 is not equivalent to
		/// offset 10 with length null.
		/// </summary>
		public global::System.Int32? IndexedOffset { get; set; }

		public global::System.Int32? IndexedLength { get; set; }

		public override bool IsEquivalentTo(LorvinixResourceTextRangeDto other) => other != null &&
			IndexedOffset == other.IndexedOffset &&
			IndexedLength == other.IndexedLength;
	}

	/// <summary>
	/// Data transfer object for 'RichTextToPlainTextRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class RichTextToPlainTextRequestDto : ServiceDto<RichTextToPlainTextRequestDto>
	{
		public RichTextToPlainTextRequestDto()
		{
		}

		/// <summary>
		/// Converts supplied text directly, unlike GetPlainTextForTextRangeRequestDto, which
		/// identifies the text by resource, offset, length and version.
		/// </summary>
		public global::System.String RichText { get; set; }

		/// <summary>
		/// Same settings type that GetPlainTextForTextRangeRequestDto carries, so both plain-text
		/// paths take the same options.
		/// </summary>
		public RichTextToPlainTextSettingsDto Settings { get; set; }

		public override bool IsEquivalentTo(RichTextToPlainTextRequestDto other) => other != null &&
			RichText == other.RichText &&
			ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
	}

	/// <summary>
	/// Data transfer object for 'RichTextToPlainTextResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class RichTextToPlainTextResponseDto : ServiceDto<RichTextToPlainTextResponseDto>
	{
		public RichTextToPlainTextResponseDto()
		{
		}

		public global::System.String PlainText { get; set; }

		public override bool IsEquivalentTo(RichTextToPlainTextResponseDto other) => other != null &&
			PlainText == other.PlainText;
	}

	/// <summary>
	/// Data transfer object for 'RichTextToPlainTextSettings'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class RichTextToPlainTextSettingsDto : ServiceDto<RichTextToPlainTextSettingsDto>
	{
		public RichTextToPlainTextSettingsDto()
		{
		}

		/// <summary>
		/// Each option is a nullable Boolean, so it can be left unset. An unset option is not
		/// equivalent to an explicit false.
		/// </summary>
		public global::System.Boolean? NewLinesAsSpaces { get; set; }

		public global::System.Boolean? EmitFootnotes { get; set; }

		public override bool IsEquivalentTo(RichTextToPlainTextSettingsDto other) => other != null &&
			NewLinesAsSpaces == other.NewLinesAsSpaces &&
			EmitFootnotes == other.EmitFootnotes;
	}
}
