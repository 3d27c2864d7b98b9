/*
 * Defines the request and response shapes for a markup-generation call. A request names a resource
 * and its version and carries a list of text ranges, each holding identifiers plus an optional
 * offset and length. The response carries a single markup string. Each type overrides
 * IsEquivalentTo so that two instances compare by content: strings with ==, nullable numbers by
 * value, and lists through ServiceDataUtility.
 */
using System;
using System.Collections.Generic;
using Facility.Core;
using Torbevex.MarkupApi.v1;

namespace Torbevex.MarkupApi.v1
{
	/// <summary>
	/// Data transfer object for 'GenerateNotesMarkupRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GenerateNotesMarkupRequestDto : ServiceDto<GenerateNotesMarkupRequestDto>
	{
		public GenerateNotesMarkupRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		public global::System.String ResourceVersion { get; set; }

		/// <summary>
		/// Each entry is a nested DTO. List equivalence goes to
		/// ServiceDataUtility.AreEquivalentFieldValues because == on two list references is true
		/// only for the same instance.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<TextRangeIdentifiersDto> TextRanges { get; set; }

		/// <summary>
		/// Returns false for a null other. String == is ordinal and case-sensitive, so resource ids
		/// "Abc" and "abc" are not equivalent.
		/// </summary>
		public override bool IsEquivalentTo(GenerateNotesMarkupRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			ResourceVersion == other.ResourceVersion &&
			ServiceDataUtility.AreEquivalentFieldValues(TextRanges, other.TextRanges);
	}

	/// <summary>
	/// Data transfer object for 'GenerateNotesMarkupResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GenerateNotesMarkupResponseDto : ServiceDto<GenerateNotesMarkupResponseDto>
	{
		public GenerateNotesMarkupResponseDto()
		{
		}

		public global::System.String Markup { get; set; }

		public override bool IsEquivalentTo(GenerateNotesMarkupResponseDto other) => other != null &&
			Markup == other.Markup;
	}

	/// <summary>
	/// Data transfer object for 'TextRangeIdentifiers'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class TextRangeIdentifiersDto : ServiceDto<TextRangeIdentifiersDto>
	{
		public TextRangeIdentifiersDto()
		{
		}

		public global::System.Collections.Generic.IReadOnlyList<string> Identifiers { get; set; }

		/// <summary>
		/// Length and Offset are nullable, so unset (null) is distinct from 0: a range with Offset
		/// null is not equivalent to one with Offset 0.
		/// </summary>
		public global::System.Int32? Length { get; set; }

		public global::System.Int32? Offset { get; set; }

		public override bool IsEquivalentTo(TextRangeIdentifiersDto other) => other != null &&
			ServiceDataUtility.AreEquivalentFieldValues(Identifiers, other.Identifiers) &&
			Length == other.Length &&
			Offset == other.Offset;
	}
}
