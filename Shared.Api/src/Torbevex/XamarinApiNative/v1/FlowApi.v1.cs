/*
 * Defines request and response shapes for two unit-based operations on a resource file: expanding
 * a span to a ResourceTextUnit, and moving by a count of units. Both requests carry a file path, a
 * unit, an absolute offset and a length, and the move request adds UnitsToMove. Both responses
 * give their result as an article number, an offset within that article and a length. Equality is
 * by content through IsEquivalentTo.
 */
using System;
using Facility.Core;
using Torbevex.XamarinApiNative.v1;

namespace Torbevex.XamarinApiNative.v1
{
	/// <summary>
	/// Data transfer object for 'TryExpandToUnitRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class TryExpandToUnitRequestDto : ServiceDto<TryExpandToUnitRequestDto>
	{
		public TryExpandToUnitRequestDto()
		{
		}

		public global::System.String ResourceFilePath { get; set; }

		/// <summary>
		/// A nullable value compared with ==, so an unset unit (null) matches only another unset
		/// unit.
		/// </summary>
		public ResourceTextUnit? Unit { get; set; }

		public global::System.Int32? AbsoluteOffset { get; set; }

		public global::System.Int32? Length { get; set; }

		public override bool IsEquivalentTo(TryExpandToUnitRequestDto other) => other != null &&
			ResourceFilePath == other.ResourceFilePath &&
			Unit == other.Unit &&
			AbsoluteOffset == other.AbsoluteOffset &&
			Length == other.Length;
	}

	/// <summary>
	/// Data transfer object for 'TryExpandToUnitResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class TryExpandToUnitResponseDto : ServiceDto<TryExpandToUnitResponseDto>
	{
		public TryExpandToUnitResponseDto()
		{
		}

		/// <summary>
		/// The result uses Article and ArticleOffset rather than the AbsoluteOffset that the
		/// request carried.
		/// </summary>
		public global::System.Int32? Article { get; set; }

		public global::System.Int32? ArticleOffset { get; set; }

		public global::System.Int32? Length { get; set; }

		public override bool IsEquivalentTo(TryExpandToUnitResponseDto other) => other != null &&
			Article == other.Article &&
			ArticleOffset == other.ArticleOffset &&
			Length == other.Length;
	}

	/// <summary>
	/// Data transfer object for 'TryMoveToUnitRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class TryMoveToUnitRequestDto : ServiceDto<TryMoveToUnitRequestDto>
	{
		public TryMoveToUnitRequestDto()
		{
		}

		public global::System.String ResourceFilePath { get; set; }

		public ResourceTextUnit? Unit { get; set; }

		/// <summary>
		/// A nullable int with no range limit in the DTO, so zero and negative counts can be set.
		/// </summary>
		public global::System.Int32? UnitsToMove { get; set; }

		public global::System.Int32? AbsoluteOffset { get; set; }

		public global::System.Int32? Length { get; set; }

		public override bool IsEquivalentTo(TryMoveToUnitRequestDto other) => other != null &&
			ResourceFilePath == other.ResourceFilePath &&
			Unit == other.Unit &&
			UnitsToMove == other.UnitsToMove &&
			AbsoluteOffset == other.AbsoluteOffset &&
			Length == other.Length;
	}

	/// <summary>
	/// Data transfer object for 'TryMoveToUnitResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class TryMoveToUnitResponseDto : ServiceDto<TryMoveToUnitResponseDto>
	{
		public TryMoveToUnitResponseDto()
		{
		}

		public global::System.Int32? Article { get; set; }

		public global::System.Int32? ArticleOffset { get; set; }

		public global::System.Int32? Length { get; set; }

		/// <summary>
		/// Same three-field check as TryExpandToUnitResponseDto. A response with all fields null is
		/// equivalent to another all-null response.
		/// </summary>
		public override bool IsEquivalentTo(TryMoveToUnitResponseDto other) => other != null &&
			Article == other.Article &&
			ArticleOffset == other.ArticleOffset &&
			Length == other.Length;
	}
}
