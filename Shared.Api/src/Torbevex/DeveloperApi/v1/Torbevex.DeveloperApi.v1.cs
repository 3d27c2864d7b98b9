using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.DeveloperApi.v1
{
	/// <summary>
	/// Adds artificial latency for use in testing applications' responsiveness.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class DelayRequestDto : ServiceDto<DelayRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="DelayRequestDto"/>.
		/// </summary>
		public DelayRequestDto()
		{
		}

		/// <summary>
		/// Number of milliseconds to delay before the response returns.
		/// </summary>
		public int? Milliseconds { get; set; }

		/// <summary>
		/// Allows the request to be cancelled. When false, runs regardless of the request being cancelled by the client.
		/// </summary>
		public bool? Cancellable { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(DelayRequestDto other)
		{
			// Both values are nullable, so an unset Milliseconds or Cancellable equals only
			// another unset value, not 0 or false.
			return other is object &&
				Milliseconds == other.Milliseconds &&
				Cancellable == other.Cancellable;
		}
	}

	/// <summary>
	/// Adds artificial latency for use in testing applications' responsiveness.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class DelayResponseDto : ServiceDto<DelayResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="DelayResponseDto"/>.
		/// </summary>
		public DelayResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(DelayResponseDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}
}
