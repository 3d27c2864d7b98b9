using System;

namespace Torbevex.XamarinApiNative.v1
{
	// Gets durable a sequence of characters that identify a idenx offset within a resource
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetDurablePositionContextRequestDto : Facility.Core.ServiceDto<GetDurablePositionContextRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetDurablePositionContextRequestDto"/> class.
		/// </summary>
		public GetDurablePositionContextRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// Article index.
		/// </summary>
		public int? Article { get; set; }

		/// <summary>
		/// Byte offset within the article.
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetDurablePositionContextRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && Article == other.Article && Offset == other.Offset;
		}
	}
}
