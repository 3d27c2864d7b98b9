using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTemplatesResponseDto : ServiceDto<GetTemplatesResponseDto>
	{
		public GetTemplatesResponseDto() {}

		/// <summary>
		/// The list of templates, excluding entries.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateDto> Templates { get; set; }

		/// <summary>
		/// The next page token.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// indicates whether the results have been modified since the version indicated in `ifNoneMatch`.
		/// </summary>
		public bool? NotModified { get; set; }

		/// <summary>
		/// An opaque token that represents the results. If the results change, the `etag` will change. If results are retrieved without using paging, the `etag` can be used with `ifNoneMatch` to check for modified results.
		/// </summary>
		public string ETag { get; set; }

		public override bool IsEquivalentTo(GetTemplatesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Templates, other.Templates)
				&& Next == other.Next
				&& NotModified == other.NotModified
				&& ETag == other.ETag;
		}
	}
}
