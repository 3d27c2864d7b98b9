using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using Facility.Core;

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// Returns an existing template including its entries.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class GetTemplateRequestDto : ServiceDto<GetTemplateRequestDto>
	{
		public GetTemplateRequestDto() {}

		/// <summary>
		/// The token for which to retrieve the details.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// The version of the template to list.
		/// </summary>
		public string Version { get; set; }

		public override bool IsEquivalentTo(GetTemplateRequestDto other)
		{
			return other != null
				&& Token == other.Token
				&& Version == other.Version;
		}
	}
}
