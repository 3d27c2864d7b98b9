namespace Torbevex.XamarinApiNative.v1
{
	// Crashes the native code (for diagnostic purposes only).
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class CrashNativeResponseDto : Facility.Core.ServiceDto<CrashNativeResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="CrashNativeResponseDto"/> class.
		/// </summary>
		public CrashNativeResponseDto()
		{
		}

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(CrashNativeResponseDto other)
		{
			return other != null;
		}
	}
}
