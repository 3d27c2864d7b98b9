using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Lists available templates.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTemplatesRequestDto : ServiceDto<GetTemplatesRequestDto>
	{
		public GetTemplatesRequestDto() {}

		/// <summary>
		/// The max number of items to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// If present, this value is used to retrieve the next page.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// Can be used to request the search results only if they have changed. If the value of `etag` in the response is the same as this value, this response will have `notModified` set to true and will not contain any results. To avoid an empty response, `next` must be omitted.
		/// </summary>
		public string IfNoneMatch { get; set; }

		/// <summary>
		/// Whether to exclude template entries from the returned data.
		/// </summary>
		public bool? ExcludeEntriesField { get; set; }

		/// <summary>
		/// Whether to exclude template session divisions from the returned data.
		/// </summary>
		public bool? ExcludeTemplateSessionDivisionsField { get; set; }

		/// <summary>
		/// Comma-delimited list of tokens to return.
		/// </summary>
		public string Tokens { get; set; }

		public override bool IsEquivalentTo(GetTemplatesRequestDto other)
		{
			return other != null
				&& Limit == other.Limit
				&& Next == other.Next
				&& IfNoneMatch == other.IfNoneMatch
				&& ExcludeEntriesField == other.ExcludeEntriesField
				&& ExcludeTemplateSessionDivisionsField == other.ExcludeTemplateSessionDivisionsField
				&& Tokens == other.Tokens;
		}
	}
}
