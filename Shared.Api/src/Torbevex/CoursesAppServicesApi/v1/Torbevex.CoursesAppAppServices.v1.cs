using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.CoursesAppServicesApi.v1
{
	/// <summary>
	/// Start Sync
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class StartSyncRequestDto : ServiceDto<StartSyncRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="StartSyncRequestDto"/>.
		/// </summary>
		public StartSyncRequestDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(StartSyncRequestDto other)
		{
			// The request carries no data, so any two non-null instances are equivalent.
			return other is object;
		}
	}

	/// <summary>
	/// Start Sync
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class StartSyncResponseDto : ServiceDto<StartSyncResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="StartSyncResponseDto"/>.
		/// </summary>
		public StartSyncResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(StartSyncResponseDto other)
		{
			// The response carries no data either; equivalence reduces to a null check.
			return other is object;
		}
	}

	/// <summary>
	/// Update Note Anchors
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpdateNoteAnchorsRequestDto : ServiceDto<UpdateNoteAnchorsRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UpdateNoteAnchorsRequestDto"/>.
		/// </summary>
		public UpdateNoteAnchorsRequestDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(UpdateNoteAnchorsRequestDto other)
		{
			// There are no fields to compare, so only a null argument makes this false.
			return other is object;
		}
	}

	/// <summary>
	/// Update Note Anchors
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UpdateNoteAnchorsResponseDto : ServiceDto<UpdateNoteAnchorsResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UpdateNoteAnchorsResponseDto"/>.
		/// </summary>
		public UpdateNoteAnchorsResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(UpdateNoteAnchorsResponseDto other)
		{
			// Same as the request: no fields, so only the null check decides equivalence.
			return other is object;
		}
	}
}
