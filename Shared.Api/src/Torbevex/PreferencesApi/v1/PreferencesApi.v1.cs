/*
 * Carries the request and response shapes for reading and writing per-resource toggle states. A
 * get request names a resource and a list of toggle ids, and its response holds a list of
 * ResourceToggleStateDto. A set request sends such a list for a resource and gets back a response
 * with no fields. ResourceToggleStateDto is shared by both directions and pairs a toggle id with a
 * nullable Expanded flag. Every type compares by content through IsEquivalentTo.
 */
using System;
using System.Collections.Generic;
using Facility.Core;
using Torbevex.PreferencesApi.v1;

namespace Torbevex.PreferencesApi.v1
{
	/// <summary>
	/// Data transfer object for 'GetResourceToggleStatesRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetResourceToggleStatesRequestDto : ServiceDto<GetResourceToggleStatesRequestDto>
	{
		public GetResourceToggleStatesRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		/// <summary>
		/// The ids are compared through ServiceDataUtility rather than ==, which for two lists
		/// would only compare references.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<string> ToggleIds { get; set; }

		public override bool IsEquivalentTo(GetResourceToggleStatesRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			ServiceDataUtility.AreEquivalentFieldValues(ToggleIds, other.ToggleIds);
	}

	/// <summary>
	/// Data transfer object for 'GetResourceToggleStatesResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetResourceToggleStatesResponseDto : ServiceDto<GetResourceToggleStatesResponseDto>
	{
		public GetResourceToggleStatesResponseDto()
		{
		}

		/// <summary>
		/// Uses the same ResourceToggleStateDto that SetResourceToggleStatesRequestDto sends, so a
		/// read state can be sent back unchanged.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<ResourceToggleStateDto> States { get; set; }

		public override bool IsEquivalentTo(GetResourceToggleStatesResponseDto other) => other != null &&
			ServiceDataUtility.AreEquivalentFieldValues(States, other.States);
	}

	/// <summary>
	/// Data transfer object for 'ResourceToggleState'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ResourceToggleStateDto : ServiceDto<ResourceToggleStateDto>
	{
		public ResourceToggleStateDto()
		{
		}

		public global::System.String ToggleId { get; set; }

		/// <summary>
		/// Being Boolean?, Expanded has three values. Null, true and false are each equivalent only
		/// to the same value, so an absent flag never matches false.
		/// </summary>
		public global::System.Boolean? Expanded { get; set; }

		public override bool IsEquivalentTo(ResourceToggleStateDto other) => other != null &&
			ToggleId == other.ToggleId &&
			Expanded == other.Expanded;
	}

	/// <summary>
	/// Data transfer object for 'SetResourceToggleStatesRequest'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SetResourceToggleStatesRequestDto : ServiceDto<SetResourceToggleStatesRequestDto>
	{
		public SetResourceToggleStatesRequestDto()
		{
		}

		public global::System.String ResourceId { get; set; }

		/// <summary>
		/// Each state carries its own ToggleId, so the list pairs ids with flags without a separate
		/// id list as in the get request.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<ResourceToggleStateDto> States { get; set; }

		public override bool IsEquivalentTo(SetResourceToggleStatesRequestDto other) => other != null &&
			ResourceId == other.ResourceId &&
			ServiceDataUtility.AreEquivalentFieldValues(States, other.States);
	}

	/// <summary>
	/// Data transfer object for 'SetResourceToggleStatesResponse'.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SetResourceToggleStatesResponseDto : ServiceDto<SetResourceToggleStatesResponseDto>
	{
		public SetResourceToggleStatesResponseDto()
		{
		}

		/// <summary>
		/// With no properties, equivalence reduces to the null check: any two non-null instances
		/// are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(SetResourceToggleStatesResponseDto other) => other != null;
	}
}
